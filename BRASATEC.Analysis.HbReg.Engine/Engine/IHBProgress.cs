/*
 * Lets the engine report to a display: the engine calls Start and the graph setup once, polls
 * CheckForCancel on every iteration, and sends utilities, statistics and status on graphed
 * iterations.
 */
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>Receives an HB run's progress: graph, statistics, status text and the end; answers cancel requests.</summary>
    public interface IHBProgress
    {
        void Start();
        void Abort(string reason);
        void SetGraphLegendText(string legend, string horizontalAxis, string verticalAxis);
        /// <summary>
        /// The engine passes the burn-in count as the convergence iteration.
        /// </summary>
        void SetGraphXScale(int convergenceIteration, int totalIterations);
        void SetGraphingSkipFactor(int skip);
        void SetGraphStatistics(string statistics);
        void SetVariableLabels(string[] labels);
        void SetGraphUtilities(int iteration, double[] graphUtilities, double[] displayUtilities);
        void SetStatusMessage(string message, double progress);
        bool CheckForCancel();
        void Finished(OperationResultStatus result);
    }
}
