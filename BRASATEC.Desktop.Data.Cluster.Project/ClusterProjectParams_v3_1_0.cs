/*
 * Holds cluster project settings as plain properties for the project file and turns them back into
 * live settings with ToProjectParameters. Each numeric and boolean value is put into the setting
 * object that ClusterProjectParameters creates for it, so bounds come from those field
 * initializers, not from the file. CCAProjectParams_v3_0_0 derives from this class and, in its
 * constructor, fills all these public properties from the defaults.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// The project file format of v3.1 (root element = class name, namespace "ClusterProject").
    /// </summary>
    public class ClusterProjectParams_v3_1_0
    {
        public string DataFile { get; set; }
        public string Notes { get; set; }
        public List<VariableFilter> VarFilters { get; set; }
        public ClusterMethod ClusterMethod { get; set; }
        /// <summary>
        /// MinGroups and MaxGroups are stored as read, and no check in this class keeps them
        /// ordered.
        /// </summary>
        public int MinGroups { get; set; }
        public int MaxGroups { get; set; }
        public int NumReplications { get; set; }
        public int MaxIterations { get; set; }
        public int MinGroupSize { get; set; }
        public bool IncludeAllCases { get; set; }
        public double OutlierDistance { get; set; }
        public bool Standardize { get; set; }
        public bool Center { get; set; }
        public StartingStrategy StartStrategy { get; set; }
        public string UserStartFile { get; set; }
        public int MinUserStartGroups { get; set; }
        public int MaxUserStartGroups { get; set; }
        public int RandomSeed { get; set; }
        public HierarchicalLinkageMethod LinkageMethod { get; set; }
        public bool UseCustomEnsembleFile { get; set; }
        public string CustomEnsembleFile { get; set; }
        public List<EnsembleRun> EnsembleRuns { get; set; }

        public ClusterProjectParameters ToProjectParameters()
        {
            // VarFilters and EnsembleRuns are passed over as the same lists, not copied the way
            // ToSerializableParams copies the filters. A null string here replaces the
            // empty-string defaults of DataFile, Notes, UserStartFile and CustomEnsembleFile.
            return new ClusterProjectParameters
            {
                DataFile = DataFile,
                Notes = Notes,
                VarFilters = VarFilters,
                ClusterMethod = ClusterMethod,
                MinGroups = { Value = MinGroups },
                MaxGroups = { Value = MaxGroups },
                NumReplications = { Value = NumReplications },
                MaxIterations = { Value = MaxIterations },
                MinGroupSize = { Value = MinGroupSize },
                IncludeAllCases = { Value = IncludeAllCases },
                OutlierDistance = { Value = OutlierDistance },
                Standardize = { Value = Standardize },
                Center = { Value = Center },
                StartStrategy = StartStrategy,
                UserStartFile = UserStartFile,
                MinUserStartGroups = { Value = MinUserStartGroups },
                MaxUserStartGroups = { Value = MaxUserStartGroups },
                RandomSeed = { Value = RandomSeed },
                LinkageMethod = LinkageMethod,
                UseCustomEnsembleFile = { Value = UseCustomEnsembleFile },
                CustomEnsembleFile = CustomEnsembleFile,
                EnsembleRuns = EnsembleRuns,
            };
        }
    }
}
