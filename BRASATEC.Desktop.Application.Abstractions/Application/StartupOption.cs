using System.ComponentModel;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Whether the start page is shown when the program starts. Older settings used other names.</summary>
    public enum StartupOption
    {
        [Description("show the start page")]
        ShowPage = 0,
        [Description("show the start page")]
        Default = ShowPage,
        [Description("do not show the start page")]
        DoNotShowPage = 1,
        [Description("do not show the start page")]
        None = DoNotShowPage
    }

    /// <summary>Whether the program checks for newer versions. Older settings used other names.</summary>
    public enum VersionCheckOptions
    {
        Check = 0,
        ForAllVersions = Check,
        All = Check,
        DoNotCheck = 1,
        DoNoCheck = DoNotCheck,
        None = DoNotCheck
    }
}
