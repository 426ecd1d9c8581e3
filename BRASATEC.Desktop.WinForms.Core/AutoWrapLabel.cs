using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A label that keeps its width and grows or shrinks in height to wrap its text.</summary>
public class AutoWrapLabel : Label
{
    protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }

    protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }

    protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

    private void FitHeight()
    {
        int height = TextRenderer.MeasureText(Text, Font, new Size(Math.Max(Width - Padding.Horizontal, 1), int.MaxValue),
            TextFormatFlags.WordBreak).Height + Padding.Vertical;
        if (height != Height) { Height = height; }
    }
}
