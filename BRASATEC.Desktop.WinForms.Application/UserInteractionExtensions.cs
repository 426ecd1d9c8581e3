using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Maps the user-interaction enums onto message boxes.</summary>
    public static class UserInteractionExtensions
    {
        public static MessageBoxButtons ToMessageBoxButtons(this UserInteractionOption option)
        {
            switch (option)
            {
                case UserInteractionOption.OKCancel: return MessageBoxButtons.OKCancel;
                case UserInteractionOption.YesNo: return MessageBoxButtons.YesNo;
                case UserInteractionOption.YesNoCancel: return MessageBoxButtons.YesNoCancel;
                default: return MessageBoxButtons.OK;
            }
        }

        public static MessageBoxIcon ToMessageBoxIcon(this UserInteractionIcon icon)
        {
            switch (icon)
            {
                case UserInteractionIcon.Error: return MessageBoxIcon.Error;
                case UserInteractionIcon.Warning: return MessageBoxIcon.Warning;
                case UserInteractionIcon.Information: return MessageBoxIcon.Information;
                default: return MessageBoxIcon.None;
            }
        }

        public static UserInteractionResult ToInteractionResult(this DialogResult result)
        {
            switch (result)
            {
                case DialogResult.OK: return UserInteractionResult.OK;
                case DialogResult.Yes: return UserInteractionResult.Yes;
                case DialogResult.No: return UserInteractionResult.No;
                case DialogResult.Cancel:
                case DialogResult.Abort: return UserInteractionResult.Cancel;
                default: return UserInteractionResult.None;
            }
        }
    }
}
