namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Asks the user: message boxes, named dialogs and choice lists.</summary>
    public interface IUserInteraction
    {
        UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null);

        /// <summary>Shows the dialog named by <paramref name="dialogType"/> (e.g. "build") over <paramref name="data"/>.</summary>
        UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null);

        /// <summary>Lets the user pick one of the choices; returns its index.</summary>
        int Present(string message, string caption, params string[] choiceOptions);

        int Present(object ownerWindow, string message, string caption, params string[] choiceOptions);
    }

    public enum UserInteractionOption
    {
        OK = 0,
        AcknowledgeOnly = OK,
        OKCancel = 1,
        OkCancel = OKCancel,
        YesNo = 2,
        YesNoCancel = 3
    }

    public enum UserInteractionIcon
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 3
    }

    public enum UserInteractionResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 3,
        No = 4
    }
}
