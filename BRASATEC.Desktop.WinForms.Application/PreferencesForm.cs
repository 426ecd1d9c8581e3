/*
 * Builds the preferences dialog around a settings view, with an OK and Cancel row below it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The preferences dialog hosting the program's settings view.</summary>
    internal class PreferencesForm : Form
    {
        public PreferencesForm(UserControl view)
        {
            Text = "Preferences";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = MinimizeBox = MaximizeBox = false;
            var ok = FormLayout.Button("OK", DialogResult.OK);
            var cancel = FormLayout.Button("Cancel", DialogResult.Cancel);
            var row = FormLayout.ButtonRow(ok, cancel);
            view.Dock = DockStyle.Fill;
            // The window is as wide as the view and as tall as the view plus the button row.
            ClientSize = new Size(view.Width, view.Height + row.Height);
            Controls.Add(view);
            Controls.Add(row);
            // Enter and Escape press OK and Cancel, whose dialog results the caller reads from
            // ShowDialog.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
