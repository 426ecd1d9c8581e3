using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
    /// <summary>
    /// HB-Reg settings: the common program settings plus the optional output files and the graph
    /// data that an estimation reads.
    /// </summary>
    public interface IHbRegApplicationSettings : IWinFormsApplicationSettings, IOptionalOutputFiles, IGraphData
    {
        new GraphData GraphData { get; set; }
    }
}
