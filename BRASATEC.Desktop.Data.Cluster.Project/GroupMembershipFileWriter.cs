using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Writers.Csv;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Writes the group of each case in every solution: case ID, then one column per solution.
    /// The layout is that of a user group membership start file.
    /// </summary>
    public static class GroupMembershipFileWriter
    {
        public static void Write(string path, List<string> caseIds, IClusterResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            var labels = new List<string>();
            var groups = new List<int[]>();
            for (int s = 0; s < results.GetNumSolutions(); s++)
            {
                labels.Add(string.Format("{0} Groups", results.GetNumGroups(s)));
                groups.Add(results.GetMembership(s));
            }
            WriteColumns(path, caseIds, labels, groups, userInteraction, locale, "Group Membership File");
        }

        /// <summary>
        /// Writes "Case" and the labels, then per case its ID and its group in each column. A file
        /// that cannot be written is reported through the interaction, when there is one.
        /// </summary>
        internal static void WriteColumns(string path, List<string> caseIds, List<string> labels, List<int[]> groups, IUserInteraction userInteraction, CultureInfo locale, string caption)
        {
            try
            {
                using (var writer = new CsvFileWriter(path, locale))
                {
                    labels.Insert(0, "Case");
                    writer.WriteRecord(labels);
                    for (int i = 0; i < caseIds.Count; i++)
                    {
                        var row = new List<string> { caseIds[i] };
                        groups.ForEach(g => row.Add(g[i].ToString()));
                        writer.WriteRecord(row);
                    }
                }
            }
            catch (IOException ex) when (userInteraction != null)
            {
                userInteraction.Present(ex.Message, caption, UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }
    }
}
