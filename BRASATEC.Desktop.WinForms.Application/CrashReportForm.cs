/*
 * Shows a fatal-error window with an error icon, a message and a read-only details box. The box
 * holds the exception text plus any extra info. Copy puts the details on the clipboard, and Close
 * ends the dialog. Only the static Show builds and displays it, modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Tells the user of a fatal error and shows its details so they can be reported.</summary>
    public class CrashReportForm : Form
    {
        private CrashReportForm(string message, string caption, string details)
        {
            Text = caption;
            Size = new Size(620, 420);
            StartPosition = FormStartPosition.CenterScreen;
            var icon = new PictureBox { Image = SystemIcons.Error.ToBitmap(), Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
            var text = new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            var top = new Panel { Dock = DockStyle.Top, Height = 64 };
            top.Controls.Add(text);
            top.Controls.Add(icon);
            var box = FormLayout.ReportBox(null);
            box.Text = details;
            var copy = new Button { Text = "Copy", Width = 80 };
            copy.Click += (s, e) => Clipboard.SetText(details);
            var close = FormLayout.Button("Close", DialogResult.OK);
            // Added before the top panel and the button row so it fills the space they leave.
            Controls.Add(box);
            Controls.Add(top);
            Controls.Add(FormLayout.ButtonRow(copy, close));
            AcceptButton = close;
        }

        /// <summary>Shows the report modally; <paramref name="additionalInfo"/> is appended to the details.</summary>
        public static void Show(string message, string caption, Exception ex, string additionalInfo = null)
        {
            // Without an exception, the details hold only the additional info, if any.
            var details = ex?.ToString() ?? string.Empty;
            if (!string.IsNullOrEmpty(additionalInfo))
                details += Environment.NewLine + Environment.NewLine + additionalInfo;
            // Line endings are first collapsed to LF, then all expanded to CRLF, which the
            // multiline text box needs to break lines: "a\nb\r\nc" becomes "a\r\nb\r\nc".
            using (var form = new CrashReportForm(message, caption, details.Replace("\r\n", "\n").Replace("\n", "\r\n")))
                form.ShowDialog();
        }
    }
}
