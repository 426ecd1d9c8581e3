namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>The best replication for one number of groups.</summary>
    public class CbcLatentClassSolution
    {
        public int Groups { get; set; }
        public int Replication { get; set; }
        public int Iterations { get; set; }
        public double LogLikelihood { get; set; }
        /// <summary>Group shares, summing to 1.</summary>
        public double[] Shares { get; set; }
        /// <summary>Coded utilities per group.</summary>
        public double[][] Coefficients { get; set; }
        /// <summary>Per respondent, the probability of belonging to each group.</summary>
        public double[][] Posteriors { get; set; }
    }
}
