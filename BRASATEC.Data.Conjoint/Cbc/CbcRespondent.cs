using System.Collections.Generic;

namespace BRASATEC.Data.Cbc.Abstractions
{
    /// <summary>One respondent of a choice data file.</summary>
    public class CbcRespondent
    {
        public string ID { get; set; }
        public double[] Demographics { get; set; } = new double[0];
        public List<CbcRespondentTask> Tasks { get; } = new List<CbcRespondentTask>();
        public int TaskCount => Tasks.Count;
    }

    /// <summary>
    /// One choice task: concepts by attribute (level numbers from 1, 0 = attribute not shown; linear
    /// attributes may hold values) and the answers.
    /// </summary>
    public class CbcRespondentTask
    {
        public int NumConcepts => Concepts.Length;
        public int NumAttributes { get; set; }
        /// <summary>Index of the none concept (all levels 0), or -1.</summary>
        public int NoneConceptIndex { get; set; } = -1;
        public double[][] Concepts { get; set; }
        /// <summary>Chosen (best) concept, 0-based; -1 when nothing was chosen.</summary>
        public int Best { get; set; } = -1;
        /// <summary>Worst concept of a best/worst task, else -1.</summary>
        public int Worst { get; set; } = -1;
        /// <summary>Dual-response none: true when the follow-up answer was "none".</summary>
        public bool DualNone { get; set; }
        /// <summary>Per-concept values (allocations) for per-concept responses, else null.</summary>
        public double[] Allocations { get; set; }
    }
}
