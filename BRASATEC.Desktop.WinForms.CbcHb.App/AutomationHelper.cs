/*
 * Lets code that expects status, progress and user-interaction objects run without a progress UI,
 * as in automation. Text messages passed to SetMessage, IncrementPosition(string) and
 * SetPosition(int, string) go to an optional AutomationStatusHandler. Ranges, positions, default
 * messages and cancellation are ignored, and CheckForCancel always reports false. Questions are
 * still shown to the user, either in a MessageBox or in a ChoiceForm.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class AutomationHelper : IStatus, IProgressMeter, IUserInteraction
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; every forwarding call uses ?. so
        /// messages are then dropped.
        /// </summary>
        private readonly AutomationStatusHandler _status;


        public AutomationHelper() { }


        public AutomationHelper(AutomationStatusHandler status)
        {
            _status = status;
        }


        #region IStatus Members


        public void SetDefaultMessage(string strMsg) { }

        public void RestoreDefaultMessage() { }

        /// <summary>
        /// Always returns an empty string, whatever was last passed to SetMessage.
        /// </summary>
        public string GetMessage() { return string.Empty; }

        public void SetMessage(string strFormat, params object[] oParams)
        {
            // string.Format throws FormatException if strFormat refers to more arguments than
            // oParams holds.
            SetMessage(string.Format(strFormat, oParams));
        }

        public void SetMessage(string strMsg)
        {
            _status?.Invoke(strMsg);
        }


        #endregion


        #region IProgressMeter Members


        public void Begin() { }

        public bool CheckForCancel() { return false; }

        /// <summary>
        /// Claims the change was accepted, though cancellation is never checked.
        /// </summary>
        public bool EnableCancel(bool bEnable) { return true; }

        public void EnableVisualProgress(bool bEnable) { }

        public void End() { }

        public void IncrementPosition(string strMsg)
        {
            _status?.Invoke(strMsg);
        }

        public void IncrementPosition() { }

        public void SetParameters(int iMin, int iMax, int iIncrement) { }

        public void SetParameters(int iMin, int iMax) { }

        public void SetPosition(int iPosition, string strMsg)
        {
            _status?.Invoke(strMsg);
        }

        public void SetPosition(int iPosition) { }


        #endregion

        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // ownerWindow may be null, which leaves the box without an owner. Any other object
            // that is not an IWin32Window makes the cast throw InvalidCastException.
            return System.Windows.Forms.MessageBox.Show(
                (System.Windows.Forms.IWin32Window)ownerWindow,
                message,
                caption,
                options.ToMessageBoxButtons(),
                icon.ToMessageBoxIcon()).ToInteractionResult();
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Custom dialog types are not handled here; callers always get this exception.
            throw new System.NotSupportedException();
        }

        public int Present(string message, string caption, params string[] choiceOptions)
        {
            // Same as the owned overload, with no owner window.
            return Present(null, message, caption, choiceOptions);
        }

        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            // Modal; the index read from Choice after the dialog closes is the return value.
            var frm = new ChoiceForm { Caption = caption, Description = message, Options = choiceOptions };
            frm.ShowDialog(ownerWindow as System.Windows.Forms.IWin32Window);
            return frm.Choice;
        }
    }
}
