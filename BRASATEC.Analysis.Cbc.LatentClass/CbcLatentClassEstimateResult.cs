/*
 * Holds an estimation's status, message and fitted results, all fixed when the object is created.
 */
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>Outcome of an estimation; Model is set on success only.</summary>
    public class CbcLatentClassEstimateResult
    {
        /// <summary>
        /// Stores the arguments as given, without checks.
        /// </summary>
        public CbcLatentClassEstimateResult(OperationResultStatus status, string message, ICbcLatentClassResults model)
        {
            Status = status;
            Message = message;
            Model = model;
        }

        public OperationResultStatus Status { get; }
        public string Message { get; }
        public ICbcLatentClassResults Model { get; }
    }
}
