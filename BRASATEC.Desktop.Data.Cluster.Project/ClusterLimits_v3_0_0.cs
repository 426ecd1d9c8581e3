/*
 * Holds fixed limits as constants in a type that cannot be created directly; FilterVariables caps
 * kept variables at MaxVariables.
 */
namespace BRASATEC.Desktop.Data.Cluster.Project
{
    public abstract class ClusterLimits_v3_0_0
    {
        public const int MaxVariables = 1000;
        public const int MaxGroups = 30;
        public const int MaxLabCases = 250;
        public const int MaxDemoCases = 50;
        public const int MaxDemoGroups = 4;
        protected ClusterLimits_v3_0_0() { }
    }
}
