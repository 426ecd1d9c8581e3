/*
 * Holds the live settings of a cluster project, each field starting at its default, with numeric
 * and boolean settings wrapped in setting objects that carry their bounds. ToSerializableParams
 * flattens them into the plain file class ClusterProjectParams_v3_1_0, whose ToProjectParameters
 * goes the other way. The v3.0 file class also builds a fresh instance and calls
 * ToSerializableParams to obtain its defaults.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// The settings of a cluster project with their defaults and valid ranges.
    /// </summary>
    public class ClusterProjectParameters
    {
        public string DataFile = string.Empty;
        public string Notes = string.Empty;
        public List<VariableFilter> VarFilters = new List<VariableFilter>();

        public ClusterMethod ClusterMethod = ClusterMethod.KMeans;
        /// <summary>
        /// MinGroups and MaxGroups both take their upper bound from ClusterLimits_v3_0_0.MaxGroups.
        /// Nothing in this class keeps MinGroups at or below MaxGroups.
        /// </summary>
        public IntegerSetting MinGroups = new IntegerSetting(2, 2, ClusterLimits_v3_0_0.MaxGroups);
        public IntegerSetting MaxGroups = new IntegerSetting(5, 2, ClusterLimits_v3_0_0.MaxGroups);

        public IntegerSetting NumReplications = new IntegerSetting(1, 1, 1000);
        public IntegerSetting MaxIterations = new IntegerSetting(100, 1, 10000);
        public IntegerSetting MinGroupSize = new IntegerSetting(1, 1, 1000000);
        public BooleanSetting IncludeAllCases = new BooleanSetting(true);
        public DoubleSetting OutlierDistance = new DoubleSetting(3.0, 0.0, 10.0);
        public BooleanSetting Standardize = new BooleanSetting(true);
        public BooleanSetting Center = new BooleanSetting(true);
        public StartingStrategy StartStrategy = StartingStrategy.Mixed;
        public string UserStartFile = string.Empty;
        public IntegerSetting MinUserStartGroups = new IntegerSetting(2, 2, 25);
        public IntegerSetting MaxUserStartGroups = new IntegerSetting(5, 2, 25);
        public IntegerSetting RandomSeed = new IntegerSetting(0, 0, 10000);

        public HierarchicalLinkageMethod LinkageMethod = HierarchicalLinkageMethod.Average;

        public BooleanSetting UseCustomEnsembleFile = new BooleanSetting(false);
        public string CustomEnsembleFile = string.Empty;
        /// <summary>
        /// Each new instance calls CreateDefaultEnsemble during construction and keeps the list
        /// that call returns.
        /// </summary>
        public List<EnsembleRun> EnsembleRuns = ClusterProject.CreateDefaultEnsemble();

        public ClusterProjectParams_v3_1_0 ToSerializableParams()
        {
            // VarFilters becomes a new list of cloned filters, but EnsembleRuns only gets a new
            // list holding the same EnsembleRun objects, so changing a run through the result also
            // changes it here. The setting objects hand over just their Value, so their bounds are
            // not saved.
            return new ClusterProjectParams_v3_1_0
            {
                DataFile = DataFile,
                Notes = Notes,
                VarFilters = VarFilters.ConvertAll(f => f.Clone()),
                ClusterMethod = ClusterMethod,
                MinGroups = MinGroups.Value,
                MaxGroups = MaxGroups.Value,
                NumReplications = NumReplications.Value,
                MaxIterations = MaxIterations.Value,
                MinGroupSize = MinGroupSize.Value,
                IncludeAllCases = IncludeAllCases.Value,
                OutlierDistance = OutlierDistance.Value,
                Standardize = Standardize.Value,
                Center = Center.Value,
                StartStrategy = StartStrategy,
                UserStartFile = UserStartFile,
                MinUserStartGroups = MinUserStartGroups.Value,
                MaxUserStartGroups = MaxUserStartGroups.Value,
                RandomSeed = RandomSeed.Value,
                LinkageMethod = LinkageMethod,
                UseCustomEnsembleFile = UseCustomEnsembleFile.Value,
                CustomEnsembleFile = CustomEnsembleFile,
                EnsembleRuns = new List<EnsembleRun>(EnsembleRuns),
            };
        }
    }
}
