/*
 * Implements the program's user questions with message boxes, the build report dialog and a choice
 * dialog. Each is owned by the given window when that object is an IWin32Window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Asks the user through message boxes and the framework's dialogs, owned by the given window if any.</summary>
    public class SimpleInterfaceRequest : IUserInteraction
    {
        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Any other owner object, or null, gives an unowned message box.
            var owner = ownerWindow as IWin32Window;
            var result = owner == null
                ? MessageBox.Show(message, caption, options.ToMessageBoxButtons(), icon.ToMessageBoxIcon())
                : MessageBox.Show(owner, message, caption, options.ToMessageBoxButtons(), icon.ToMessageBoxIcon());
            return result.ToInteractionResult();
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Only the build report is supported; any other dialog name throws
            // NotSupportedException.
            if (dialogType != "build")
                throw new NotSupportedException($"The dialog '{dialogType}' is not known.");

            using (var form = new BuildReportForm())
            {
                // A StringBuilder is shown as its text and any other data through
                // Convert.ToString, where null becomes an empty string.
                form.Initialize((data as StringBuilder)?.ToString() ?? Convert.ToString(data), null, icon);
                return form.ShowDialog(ownerWindow as IWin32Window).ToInteractionResult();
            }
        }

        /// <summary>
        /// The same choice dialog, without an owner window.
        /// </summary>
        public int Present(string message, string caption, params string[] choiceOptions) => Present(null, message, caption, choiceOptions);

        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            using (var form = new ChoiceForm { Caption = caption, Description = message, Options = choiceOptions })
            {
                form.ShowDialog(ownerWindow as IWin32Window);
                // Returns whatever choice the dialog holds after it closes.
                return form.Choice;
            }
        }
    }
}
