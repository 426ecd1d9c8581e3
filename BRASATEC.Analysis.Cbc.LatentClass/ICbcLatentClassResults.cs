using System.Collections.Generic;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>
    /// The solutions of a latent class estimation. Utilities are expanded (one per part-worth
    /// level, one per value-coded attribute, then interactions and the none), effects are the coded
    /// parameters.
    /// </summary>
    public interface ICbcLatentClassResults
    {
        IEnumerable<int> SolutionGroupSizes { get; }

        /// <summary>Per group: utilities and effects; the group shares (summing to 1) in a fresh array.</summary>
        void GetSolution(int groups, out double[][] utilities, out double[][] effects, out double[] probabilities);

        int RespondentCount { get; }
        string GetRespondentId(int index);
        ICbcLatentClassRespondentResults GetRespondentResults(int respondentIndex, int groups);

        /// <summary>The estimation report: fit of each solution, group utilities and, as the settings ask, rescaled utilities, importances and tabulations.</summary>
        string Report { get; }
    }

    /// <summary>A respondent in one solution.</summary>
    public interface ICbcLatentClassRespondentResults
    {
        /// <summary>Group utilities weighted by the respondent's membership probabilities.</summary>
        IEnumerable<double> Utilities { get; }
        /// <summary>Probability of belonging to each group.</summary>
        double[] Probabilities { get; }
        /// <summary>The most likely group, from 1.</summary>
        int Group { get; }
    }
}
