using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;

namespace BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint
{
    /// <summary>
    /// Default prior covariance of the coded parameters (order as in the build: main effects,
    /// interactions, none), block diagonal with prior variance v. Effects-coded part-worths of k levels:
    /// v(k-1)/k on, -v/k off the diagonal (every level, the omitted one too, gets variance v(k-1)/k);
    /// dummy-coded part-worths: 2v on, v off (differences from the reference level); other columns v;
    /// interaction blocks are the Kronecker product of both attributes' blocks over v.
    /// </summary>
    public static class ConjointPriorCovarianceMatrixGenerator
    {
        public static double[][] Effects(double priorVariance, IAttributeModel model, bool includeNone) => Build(priorVariance, model, includeNone, true);

        public static double[][] Dummy(double priorVariance, IAttributeModel model, bool includeNone) => Build(priorVariance, model, includeNone, false);

        private static double[,] Block(double v, IAttributeModel model, int a, bool effects)
        {
            int n = model.GetAttributeColumnCount(a);
            int k = model[a].Count;
            var method = model.AttributeCodingMethods[a];
            bool partWorth = method == AttributeCodingMethod.Effects || method == AttributeCodingMethod.Dummy;
            var block = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    if (!partWorth)
                        block[i, j] = i == j ? v : 0;
                    else if (effects && method == AttributeCodingMethod.Effects)
                        block[i, j] = i == j ? v * (k - 1) / k : -v / k;
                    else
                        block[i, j] = i == j ? 2 * v : v;
                }
            }
            return block;
        }

        private static double[][] Build(double v, IAttributeModel model, bool includeNone, bool effects)
        {
            var blocks = new List<double[,]>();
            for (int a = 0; a < model.Count; a++)
            {
                blocks.Add(Block(v, model, a, effects));
            }
            foreach (var i in model.Interactions)
            {
                double[,] b1 = blocks[i.Attribute1], b2 = blocks[i.Attribute2];
                int n1 = b1.GetLength(0), n2 = b2.GetLength(0);
                var block = new double[n1 * n2, n1 * n2];
                for (int r = 0; r < n1 * n2; r++)
                    for (int c = 0; c < n1 * n2; c++)
                        block[r, c] = b1[r / n2, c / n2] * b2[r % n2, c % n2] / v;
                blocks.Add(block);
            }
            if (includeNone)
            {
                blocks.Add(new[,] { { v } });
            }
            int size = blocks.Sum(b => b.GetLength(0));
            var matrix = Enumerable.Range(0, size).Select(_ => new double[size]).ToArray();
            int offset = 0;
            foreach (var block in blocks)
            {
                int n = block.GetLength(0);
                for (int r = 0; r < n; r++)
                    for (int c = 0; c < n; c++)
                        matrix[offset + r][offset + c] = block[r, c];
                offset += n;
            }
            return matrix;
        }
    }
}
