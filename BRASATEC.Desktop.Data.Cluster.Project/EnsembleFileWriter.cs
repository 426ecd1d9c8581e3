using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Desktop.Application.Abstractions;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Writes the ensemble behind the consensus: case ID, then the group of the case in each run.
    /// The layout is that of a custom ensemble file.
    /// </summary>
    public static class EnsembleFileWriter
    {
        public static void Write(string path, List<string> caseIds, IEnsembleResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            var labels = new List<string>();
            var groups = new List<int[]>();
            for (int r = 0; r < results.GetNumRuns(); r++)
            {
                labels.Add(results.GetRunLabel(r));
                groups.Add(results.GetRunMembership(r));
            }
            GroupMembershipFileWriter.WriteColumns(path, caseIds, labels, groups, userInteraction, locale, "Ensemble File");
        }
    }
}
