using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.LatentClass.App
{
    /// <summary>The Latent Class program's settings: the common ones, the optional output files and the build window.</summary>
    public interface ICbcLatentClassApplicationSettings : IWinFormsApplicationSettings, IOptionalOutputFiles
    {
        bool ShowBuildWindow { get; set; }
    }
}
