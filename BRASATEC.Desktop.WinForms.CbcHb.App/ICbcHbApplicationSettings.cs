using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    /// <summary>The settings of the CBC/HB program.</summary>
    public interface ICbcHbApplicationSettings : IWinFormsApplicationSettings, IOptionalOutputFiles, IGraphData
    {
        new GraphData GraphData { get; set; }

        /// <summary>Shows the build report before every estimation, not only after warnings.</summary>
        bool ShowBuildWindow { get; set; }
    }
}
