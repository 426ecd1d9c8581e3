namespace BRASATEC.Shared.OperationResult
{
    /// <summary>Outcome of an operation. Folders name the same outcomes differently, hence the aliases.</summary>
    public enum OperationResultStatus
    {
        Success = 0,
        Succeeded = Success,
        Warning = 1,
        Error = 2,
        Failed = Error,
        Cancel = 3,
        Canceled = Cancel,
        Cancelled = Cancel,
        FailedWithException = 4
    }

    /// <summary>Status and message of a finished operation.</summary>
    public class OperationResult
    {
        public OperationResult() : this(OperationResultStatus.Success) { }

        public OperationResult(OperationResultStatus status, string message = null)
        {
            Status = status;
            Message = message;
        }

        public OperationResultStatus Status { get; }
        public string Message { get; }

        public bool Succeeded() => Status == OperationResultStatus.Success || Status == OperationResultStatus.Warning;

        public bool Failed() => Status == OperationResultStatus.Error || Status == OperationResultStatus.FailedWithException;
    }

    /// <summary>An operation result that carries the operation's product.</summary>
    public class OperationResult<T> : OperationResult
    {
        public OperationResult(OperationResultStatus status, T model = default, string message = null) : base(status, message)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
