using System.IO;
using System.Text;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    /// <summary>
    /// Status sink without a window (batch runs): keeps the messages and writes them as the log.
    /// </summary>
    public class DummyClusterStatus : IClusterStatus
    {
        readonly StringBuilder _log = new StringBuilder();

        public void AddMessage(string text, double progress)
        {
            _log.Append(text);
        }

        public void SetFinalReport(string file)
        {
            File.WriteAllText(file, _log.ToString());
        }
    }
}
