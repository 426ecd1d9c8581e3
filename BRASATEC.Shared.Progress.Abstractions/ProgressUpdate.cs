/*
 * Holds one progress report, a numeric value and a status text, both fixed when constructed.
 */
namespace BRASATEC.Shared.Progress.Abstractions
{
    public class ProgressUpdate
    {
        public double Value { get; }
        public string Status { get; }
        public ProgressUpdate( double value, string status = null )
        {
            this.Value  = value;
            // An omitted or null status becomes an empty string, so Status is never null.
            this.Status = status ?? string.Empty;
        }
    }
}
