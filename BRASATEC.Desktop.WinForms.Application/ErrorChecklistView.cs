/*
 * A details-view list with hidden headers that shows one row per error query result: a type column
 * and a message. Errors and fatal errors are drawn in dark red, and each assignment of ErrorList
 * replaces the whole content.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A list of a project's errors and warnings, errors in red.</summary>
    public class ErrorChecklistView : ListView
    {
        public ErrorChecklistView()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.None;
            Columns.Add("Type", 80);
            Columns.Add("Message", 600);
        }

        /// <summary>Replaces the list's content with these results.</summary>
        public IEnumerable<ErrorQueryResult> ErrorList
        {
            set
            {
                // Batching the clear and the adds avoids a repaint per item.
                BeginUpdate();
                Items.Clear();
                // A null list just empties the view.
                foreach (var result in value ?? new ErrorQueryResult[0])
                {
                    // Fatal errors get a spaced label; other types show their enum name.
                    var item = new ListViewItem(new[] { result.Type == ErrorQueryResultType.FatalError ? "Fatal error" : result.Type.ToString(), result.Message });
                    if (result.Type == ErrorQueryResultType.Error || result.Type == ErrorQueryResultType.FatalError)
                        item.ForeColor = Color.DarkRed;
                    Items.Add(item);
                }
                EndUpdate();
            }
        }
    }
}
