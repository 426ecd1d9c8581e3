using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Writers.Csv;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Writes the group means of every solution, one row per group: group count, group, means.
    /// The layout is that of a user means start file.
    /// </summary>
    public static class GroupMeansFileWriter
    {
        /// <summary>
        /// A file that cannot be written is reported through the interaction, when there is one.
        /// </summary>
        public static void Write(string path, string[] variableLabels, IClusterResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            try
            {
                using (var writer = new CsvFileWriter(path, locale))
                {
                    var header = new List<string> { "Groups", "Group" };
                    header.AddRange(variableLabels);
                    writer.WriteRecord(header);
                    for (int s = 0; s < results.GetNumSolutions(); s++)
                    {
                        var means = results.GetGroupMeans(s);
                        for (int g = 0; g < means.GetLength(0); g++)
                        {
                            var row = new List<string> { results.GetNumGroups(s).ToString(), (g + 1).ToString() };
                            for (int v = 0; v < means.GetLength(1); v++)
                                row.Add(means[g, v].ToString(locale));
                            writer.WriteRecord(row);
                        }
                    }
                }
            }
            catch (IOException ex) when (userInteraction != null)
            {
                userInteraction.Present(ex.Message, "Group Means File", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }
    }
}
