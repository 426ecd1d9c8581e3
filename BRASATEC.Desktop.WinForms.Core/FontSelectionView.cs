using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Shows a font's name and size with a button that picks another font.</summary>
public class FontSelectionView : UserControl
{
    private readonly Label _label = new() { AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft };
    private readonly Button _button = new() { Text = "Change...", Dock = DockStyle.Right, Width = 80 };
    private Font _font;

    public FontSelectionView()
    {
        _label.Dock = DockStyle.Fill;
        Controls.Add(_label);
        Controls.Add(_button);
        _button.Click += Change_Click;
        Font = SystemFonts.DefaultFont;
    }

    /// <summary>The selected font (the control's own font is left as it is).</summary>
    public new Font Font
    {
        get => _font;
        set
        {
            _font = value;
            _label.Text = value == null ? string.Empty : $"{value.Name}, {value.SizeInPoints:0.#} pt";
        }
    }

    private void Change_Click(object sender, EventArgs e)
    {
        using var dialog = new FontDialog { Font = _font, ShowEffects = false };
        if (dialog.ShowDialog(this) == DialogResult.OK) { Font = dialog.Font; }
    }
}
