using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A page of a <see cref="TabStrip"/>; <see cref="Title"/> is the tab's caption.</summary>
public class TabStripItem : TabPage
{
    public string Title { get => Text; set => Text = value; }
}
