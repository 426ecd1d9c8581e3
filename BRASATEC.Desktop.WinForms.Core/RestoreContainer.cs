/*
 * A control split into a filling content panel and a 26-pixel bottom bar whose right-docked link
 * raises RestoreClicked with the container as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A content panel above a bar panel that holds a "Restore defaults" link.</summary>
public class RestoreContainer : Control, ISupportInitialize
{
    private readonly LinkLabel _link = new() { Text = "Restore defaults", AutoSize = true, Dock = DockStyle.Right };

    public RestoreContainer()
    {
        Panel2.Controls.Add(_link);
        _link.LinkClicked += (s, e) => RestoreClicked?.Invoke(this, EventArgs.Empty);
        // Panel1 and Panel2 are initialised before this body runs; Panel2, added last, docks to
        // the bottom first and Panel1 fills what remains.
        Controls.Add(Panel1);
        Controls.Add(Panel2);
    }

    public event EventHandler RestoreClicked;

    public Panel Panel1 { get; } = new() { Dock = DockStyle.Fill };

    public Panel Panel2 { get; } = new() { Dock = DockStyle.Bottom, Height = 26, Padding = new Padding(4) };

    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();
}
