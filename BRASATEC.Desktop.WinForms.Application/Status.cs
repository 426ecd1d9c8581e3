using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.WinForms.Application
{
    public enum ErrorDisplayStatus
    {
        Hide,
        Show,
        Working
    }

    /// <summary>A status line that also shows the project's error check.</summary>
    public interface IAdvancedStatus : IStatus
    {
        void SetShowErrors(ErrorDisplayStatus status, ErrorQueryResultList errors);
    }
}
