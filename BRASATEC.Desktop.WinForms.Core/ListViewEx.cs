using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A list view drawn double-buffered, so refilling it does not flicker.</summary>
public class ListViewEx : ListView
{
    public ListViewEx() => DoubleBuffered = true;
}
