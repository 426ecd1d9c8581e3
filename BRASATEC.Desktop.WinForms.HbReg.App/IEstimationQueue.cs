/*
 * Defines the states an estimation queue entry can be in and read-only views of an entry. The
 * report view extends an entry with HB statistics, labeled utilities and a graph rendered at a
 * requested size.
 */
using System.Drawing;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
    public enum EstimationStatus
    {
        Available,
        Queued,
        Estimating,
    }

    public interface IEstimationQueueItem
    {
        int VariableIndex { get; }
        string Model { get; }
        EstimationStatus Status { get; }
        bool Canceled { get; }
    }

    public interface IEstimationQueueReport : IEstimationQueueItem
    {
        bool ResetDisplay { get; }
        string HBStatistics { get; }
        string[] HBUtilityLabels { get; }
        double[] HBUtilities { get; }
        Bitmap GetHBGraph(Size size);
    }
}
