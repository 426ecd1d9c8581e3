using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A "Restore Defaults" button that can keep itself against chosen edges of its parent.</summary>
public class RestoreButton : Button
{
    public RestoreButton()
    {
        Text = "Restore Defaults";
        AutoSize = true;
    }

    /// <summary>Parent edges (Right, Bottom) the button keeps to whenever the parent resizes; None leaves it in place.</summary>
    public AnchorStyles ClipAnchor { get; set; }

    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);
        if (Parent != null) { Parent.Resize += (s, a) => Clip(); Clip(); }
    }

    private void Clip()
    {
        if ((ClipAnchor & AnchorStyles.Right) != 0) { Left = Parent.ClientSize.Width - Width - Margin.Right; }
        if ((ClipAnchor & AnchorStyles.Bottom) != 0) { Top = Parent.ClientSize.Height - Height - Margin.Bottom; }
    }
}
