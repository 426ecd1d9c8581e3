using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A tab control whose pages are <see cref="TabStripItem"/>s.</summary>
public class TabStrip : TabControl, ISupportInitialize
{
    /// <summary>How tabs that do not fit are reached: scroll arrows (Always) or further tab rows (ShowOverflowTab).</summary>
    public enum ShowOverflowGlyphOptions
    {
        Always,
        ShowOverflowTab
    }

    private ShowOverflowGlyphOptions _overflow;
    private Color _tabBackColor = SystemColors.Window;

    public event EventHandler SelectedItemChanged;

    public TabPageCollection Items => TabPages;

    public TabStripItem SelectedItem { get => SelectedTab as TabStripItem; set => SelectedTab = value; }

    public ShowOverflowGlyphOptions ShowOverflowGlyph
    {
        get => _overflow;
        set { _overflow = value; Multiline = value == ShowOverflowGlyphOptions.ShowOverflowTab; }
    }

    /// <summary>Background colour of every page.</summary>
    public Color TabBackColor
    {
        get => _tabBackColor;
        set { _tabBackColor = value; foreach (TabPage page in TabPages) { page.BackColor = value; } }
    }

    public void BeginInit() => SuspendLayout();

    /// <summary>Raises SelectedItemChanged for the item selected while the designer filled the strip.</summary>
    public void EndInit()
    {
        ResumeLayout();
        if (SelectedItem != null) { SelectedItemChanged?.Invoke(this, EventArgs.Empty); }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        e.Control.BackColor = _tabBackColor;
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        SelectedItemChanged?.Invoke(this, e);
    }
}
