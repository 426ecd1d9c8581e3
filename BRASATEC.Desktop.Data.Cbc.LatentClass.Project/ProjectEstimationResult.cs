using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>Outcome of estimating a project; the build report and the model are set on success only.</summary>
    public class ProjectEstimationResult
    {
        public OperationResultStatus Status { get; set; }
        public string Message { get; set; }
        public ReportGridData BuildReport { get; set; }
        public ICbcLatentClassResults Model { get; set; }
    }
}
