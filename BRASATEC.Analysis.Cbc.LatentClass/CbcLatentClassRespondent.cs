using System.Collections.Generic;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>A respondent of the build file: ID, weight and coded choice sets.</summary>
    public class CbcLatentClassRespondent
    {
        public string ID { get; set; }
        public double Weight { get; set; } = 1;
        public List<CbcLatentClassChoiceSet> Sets { get; } = new List<CbcLatentClassChoiceSet>();
    }

    /// <summary>A coded choice set: design rows, answers (1/0 or shares) and the set's weight.</summary>
    public class CbcLatentClassChoiceSet
    {
        public double Weight { get; set; } = 1;
        public double[][] X { get; set; }
        public double[] Y { get; set; }
    }
}
