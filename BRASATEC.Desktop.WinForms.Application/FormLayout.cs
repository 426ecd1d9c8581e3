/*
 * Builds the controls the code-built dialogs share: a bottom button row, a fixed-width dialog
 * button and a read-only report box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Small helpers the code-built dialogs share.</summary>
    internal static class FormLayout
    {
        /// <summary>A right-aligned bottom row holding the given buttons.</summary>
        public static FlowLayoutPanel ButtonRow(params Button[] buttons)
        {
            var row = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Padding = new Padding(4) };
            // RightToLeft flow puts the first-added control at the far right, so adding in reverse
            // keeps the given order: (ok, cancel) shows OK left of Cancel at the right edge.
            for (int i = buttons.Length - 1; i >= 0; i--)
                row.Controls.Add(buttons[i]);
            return row;
        }

        public static Button Button(string text, DialogResult result) => new Button { Text = text, DialogResult = result, Width = 80 };

        /// <summary>A read-only, scrolling text box for reports.</summary>
        public static TextBox ReportBox(Font font) => new TextBox
        {
            Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill,
            BackColor = SystemColors.Window, Font = font ?? new Font(FontFamily.GenericMonospace, 9F)
        };
    }
}
