/*
 * Pairs an error-or-warning severity with a message as one finding of an error query;
 * ErrorQueryList is a plain list whose extra Add overload builds each entry from those two parts.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Abstractions
{
    public enum ErrorQueryType
    {
        Error = 0,
        Warning = 1
    }

    /// <summary>One finding of an error query (cluster projects).</summary>
    public class ErrorQueryInfo
    {
        public ErrorQueryInfo(ErrorQueryType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ErrorQueryType Type { get; }
        public string Message { get; }

        /// <summary>
        /// Only the message is shown, so read Type for the severity.
        /// </summary>
        public override string ToString() => Message;
    }

    public class ErrorQueryList : List<ErrorQueryInfo>
    {
        public ErrorQueryList() { }

        public ErrorQueryList(IEnumerable<ErrorQueryInfo> items) : base(items) { }

        public void Add(ErrorQueryType type, string message) => Add(new ErrorQueryInfo(type, message));
    }
}
