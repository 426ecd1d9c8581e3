/*
 * Same shape as ErrorQueryInfo but with four severities, adding Note and FatalError; these are the
 * items ISupportErrorQueries.QueryErrors returns, and ErrorQueryResultList gathers them with an
 * Add overload that builds each entry from a severity and a message.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Abstractions
{
    public enum ErrorQueryResultType
    {
        Error = 0,
        Warning = 1,
        Note = 2,
        FatalError = 3
    }

    /// <summary>One finding of an error query.</summary>
    public class ErrorQueryResult
    {
        public ErrorQueryResult(ErrorQueryResultType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ErrorQueryResultType Type { get; }
        public string Message { get; }

        public override string ToString() => Message;
    }

    public class ErrorQueryResultList : List<ErrorQueryResult>
    {
        public ErrorQueryResultList() { }

        public ErrorQueryResultList(IEnumerable<ErrorQueryResult> items) : base(items) { }

        /// <summary>
        /// AlphaMatrixInfo.QueryErrors fills its list through this overload.
        /// </summary>
        public void Add(ErrorQueryResultType type, string message) => Add(new ErrorQueryResult(type, message));
    }
}
