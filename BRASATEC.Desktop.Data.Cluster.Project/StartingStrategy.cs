using System;

namespace BRASATEC.Desktop.Data.Cluster.Project
{

    /// <summary>
    /// Available starting strategies for cluster estimation.
    /// </summary>
    public enum StartingStrategy
    {

        /// <summary>
        /// Distance strategy.
        /// </summary>
        Distance,
        
        /// <summary>
        /// Hierarchical strategy.
        /// </summary>
        Hierarchical,

        /// <summary>
        /// Density strategy.
        /// </summary>
        Density,

        /// <summary>
        /// Mixed strategy.
        /// </summary>
        Mixed,

        /// <summary>
        /// Random strategy.
        /// </summary>
        Random,

        /// <summary>
        /// User supplied cases.
        /// </summary>
        UserCase,

        /// <summary>
        /// User supplied mean vectors.
        /// </summary>
        UserMeans,
        STARTING_STRATEGY_DISTANCE = Distance, STARTING_STRATEGY_HIERARCHICAL = Hierarchical,
        STARTING_STRATEGY_DENSITY = Density, UserGroups = UserCase

    };

}
