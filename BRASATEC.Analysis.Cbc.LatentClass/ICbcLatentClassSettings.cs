using System.Collections.Generic;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>The settings the latent class engine and its build-file reader use.</summary>
    public interface ICbcLatentClassSettings
    {
        /// <summary>The attributes the build was coded from.</summary>
        IAttributeModel Attributes { get; }
        int MinGroups { get; }
        int MaxGroups { get; }
        /// <summary>Random starts per number of groups; the best log-likelihood is kept.</summary>
        int NumReplications { get; }
        int MaxIterations { get; }
        /// <summary>Iterations stop once the log-likelihood changes by less than this.</summary>
        double ConvergenceLimit { get; }
        /// <summary>Total weight of a constant-sum (allocation) task.</summary>
        double TaskWeight { get; }
        /// <summary>Utility constraints to keep; empty when none are used.</summary>
        IList<CbcConstraint> Constraints { get; }
        /// <summary>All groups share one scale (length of their coded utilities).</summary>
        bool UseScaleConstraints { get; }
        bool TabulateSolutions { get; }
        bool DisplayRescaledUtils { get; }
        /// <summary>0 = a random seed.</summary>
        int RandomSeed { get; }
    }
}
