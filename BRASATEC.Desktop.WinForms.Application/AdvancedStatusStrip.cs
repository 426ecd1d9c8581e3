/*
 * A status bar that inserts, ahead of the inherited items, a label for the error check: a working
 * message, or counts of errors and warnings, hidden otherwise.
 */
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The SDI main window's status bar: a <see cref="StatusStripEx"/> that also shows the project's error count.</summary>
    internal class AdvancedStatusStrip : StatusStripEx, IAdvancedStatus
    {
        private readonly ToolStripStatusLabel _errors = new ToolStripStatusLabel { Visible = false };

        public AdvancedStatusStrip()
        {
            Items.Insert(0, _errors);
        }

        public void SetShowErrors(ErrorDisplayStatus status, ErrorQueryResultList errors)
        {
            string text = null;
            if (status == ErrorDisplayStatus.Working)
                text = "Checking for errors...";
            else if (status == ErrorDisplayStatus.Show)
            {
                // Fatal errors count as errors. A null list counts as zero, so Show without a list
                // reads "No errors found".
                int count = errors?.Count(e => e.Type == ErrorQueryResultType.Error || e.Type == ErrorQueryResultType.FatalError) ?? 0;
                int warnings = errors?.Count(e => e.Type == ErrorQueryResultType.Warning) ?? 0;
                // For example, 2 errors and 1 warning give "2 error(s), 1 warning(s)".
                text = count + warnings == 0 ? "No errors found" : $"{count} error(s), {warnings} warning(s)";
            }
            // Any other status leaves text null, which hides the label.
            OnUiThread(() => { _errors.Text = text; _errors.Visible = text != null; });
        }
    }
}
