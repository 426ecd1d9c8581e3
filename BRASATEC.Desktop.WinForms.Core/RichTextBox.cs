using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A rich text box that also raises <see cref="TextChangedIdle"/> once typing has paused.</summary>
public class RichTextBox : System.Windows.Forms.RichTextBox
{
    private readonly Timer _idle = new() { Interval = 1000 };

    public RichTextBox() => _idle.Tick += (s, e) => { _idle.Stop(); TextChangedIdle?.Invoke(this, EventArgs.Empty); };

    /// <summary>Raised one second after the user's last change of the text.</summary>
    public event EventHandler TextChangedIdle;

    /// <summary>Null reads as empty, as on .NET (Mono throws).</summary>
    public new string Rtf { get => base.Rtf; set => base.Rtf = value ?? string.Empty; }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        _idle.Stop();
        // Text set by code while the box is not being edited raises nothing.
        if (Focused) { _idle.Start(); }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) { _idle.Dispose(); }
        base.Dispose(disposing);
    }
}
