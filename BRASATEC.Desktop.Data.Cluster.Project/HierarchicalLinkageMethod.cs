using System;

namespace BRASATEC.Desktop.Data.Cluster.Project
{

    /// <summary>
    /// Hierarchical clustering linkage methods.
    /// </summary>
    public enum HierarchicalLinkageMethod
    {

        /// <summary>
        /// Single linkage method.
        /// </summary>
        Single,

        /// <summary>
        /// Average linkage method.
        /// </summary>
        Average,

        /// <summary>
        /// Complete linkage method.
        /// </summary>
        Complete,
        LINKAGE_SINGLE = Single, LINKAGE_AVERAGE = Average, LINKAGE_COMPLETE = Complete

    };

}
