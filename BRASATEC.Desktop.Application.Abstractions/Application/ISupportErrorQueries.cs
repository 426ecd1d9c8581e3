using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>An object that can list what keeps it from being used (errors, warnings, notes).</summary>
    public interface ISupportErrorQueries
    {
        IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null);
    }
}
