/*
 * Extension methods that convert between the application's user-interaction enums and the WinForms
 * message box enums, each a switch with a fallback.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Maps the user-interaction enums to and from their WinForms message box counterparts.</summary>
public static class UserInteractionExtensions
{
    /// <summary>
    /// Any other option value yields a single OK button.
    /// </summary>
    public static MessageBoxButtons ToMessageBoxButtons(this UserInteractionOption option) => option switch
    {
        UserInteractionOption.OKCancel => MessageBoxButtons.OKCancel,
        UserInteractionOption.YesNo => MessageBoxButtons.YesNo,
        UserInteractionOption.YesNoCancel => MessageBoxButtons.YesNoCancel,
        _ => MessageBoxButtons.OK
    };

    /// <summary>
    /// Icons not listed here show no icon.
    /// </summary>
    public static MessageBoxIcon ToMessageBoxIcon(this UserInteractionIcon icon) => icon switch
    {
        UserInteractionIcon.Error => MessageBoxIcon.Error,
        UserInteractionIcon.Warning => MessageBoxIcon.Warning,
        UserInteractionIcon.Information => MessageBoxIcon.Information,
        _ => MessageBoxIcon.None
    };

    /// <summary>
    /// Results such as Abort, Retry or Ignore have no counterpart and come back as None.
    /// </summary>
    public static UserInteractionResult ToInteractionResult(this DialogResult result) => result switch
    {
        DialogResult.OK => UserInteractionResult.OK,
        DialogResult.Cancel => UserInteractionResult.Cancel,
        DialogResult.Yes => UserInteractionResult.Yes,
        DialogResult.No => UserInteractionResult.No,
        _ => UserInteractionResult.None
    };
}
