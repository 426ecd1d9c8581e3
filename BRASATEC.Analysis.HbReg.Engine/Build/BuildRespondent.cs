using System;

namespace BRASATEC.Analysis.Build.HbReg
{
    /// <summary>One respondent's coded design: a row of X and a response in Y per kept task.</summary>
    [Serializable]
    public class BuildRespondent
    {
        public string ID { get; set; }
        public double[][] X { get; set; }
        public double[] Y { get; set; }
        /// <summary>The coded covariate row (intercept first), or null without covariates.</summary>
        public double[] Covariates { get; set; }
    }
}
