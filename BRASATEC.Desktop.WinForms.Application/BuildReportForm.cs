/*
 * A dialog that shows a build report in a read-only text box beside an optional system icon, with
 * OK and Cancel buttons. After construction, Initialize fills in the text, font and icon. The two
 * buttons set DialogResult and are wired as the form's accept and cancel buttons, so the result
 * tells whether to go on or stop.
 */
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Shows the report of a build and lets the user go on (OK) or stop (Cancel).</summary>
    public class BuildReportForm : Form
    {
        private readonly TextBox _report = FormLayout.ReportBox(null);
        private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };

        public BuildReportForm()
        {
            Text = "Build Report";
            Size = new Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var ok = FormLayout.Button("OK", DialogResult.OK);
            var cancel = FormLayout.Button("Cancel", DialogResult.Cancel);
            // Docking is laid out from the last-added control back to the first, so the button row
            // takes the bottom and the icon the left before the Fill report box takes what is
            // left.
            Controls.Add(_report);
            Controls.Add(_icon);
            Controls.Add(FormLayout.ButtonRow(ok, cancel));
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void Initialize(string report, Font font, UserInteractionIcon icon)
        {
            _report.Text = report;
            // A null font keeps the 9-point monospace default from ReportBox.
            if (font != null)
                _report.Font = font;
            switch (icon)
            {
                case UserInteractionIcon.Error: _icon.Image = SystemIcons.Error.ToBitmap(); break;
                case UserInteractionIcon.Warning: _icon.Image = SystemIcons.Warning.ToBitmap(); break;
                case UserInteractionIcon.Information: _icon.Image = SystemIcons.Information.ToBitmap(); break;
                // Any other icon value hides the picture box, so the report spans the full width.
                default: _icon.Visible = false; break;
            }
        }
    }
}
