namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>A progress meter that can be asked whether the user cancelled.</summary>
    public interface IProgressMeter
    {
        void Begin();
        bool CheckForCancel();

        /// <summary>Allows or forbids cancelling; returns whether the request was honoured.</summary>
        bool EnableCancel(bool enable);

        void EnableVisualProgress(bool enable);
        void IncrementPosition(string message);
        void SetParameters(int min, int max, int increment);
        void SetPosition(int position, string message);
        void End();
    }

    /// <summary>A status line with a progress meter.</summary>
    public interface IStatus : IProgressMeter
    {
        void SetDefaultMessage(string message);
        void RestoreDefaultMessage();
        string GetMessage();
        void SetMessage(string format, params object[] args);
        void SetMessage(string message);
    }
}
