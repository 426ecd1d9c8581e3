/*
 * Dense matrix helpers for the sampler. Cholesky factors a symmetric positive definite matrix, and
 * Inverse builds the inverse from that factor by solving L L' x = e for each unit column, first
 * with SolveLower and then with SolveUpper. Multiply and Transpose serve the Wishart draw.
 */
using System;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>The small dense matrix operations of the sampler.</summary>
    internal static class HBMatrix
    {
        /// <summary>The lower factor L of a symmetric positive definite matrix, a = L L'.</summary>
        public static double[,] Cholesky(double[,] a)
        {
            int n = a.GetLength(0);
            var l = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j <= i; j++)
                {
                    double sum = a[i, j];
                    for (int k = 0; k < j; k++)
                        sum -= l[i, k] * l[j, k];
                    if (i == j)
                    {
                        // A zero or negative pivot means the matrix is not positive definite, and
                        // the exception stops the caller before any square root is taken. Example:
                        // [[4, 2], [2, 5]] gives L = [[2, 0], [1, 2]].
                        if (sum <= 0.0)
                            throw new InvalidOperationException("A covariance matrix of the estimation is not positive definite.");
                        l[i, i] = Math.Sqrt(sum);
                    }
                    else
                        l[i, j] = sum / l[j, j];
                }
            return l;
        }

        /// <summary>The inverse of a symmetric positive definite matrix.</summary>
        public static double[,] Inverse(double[,] a)
        {
            int n = a.GetLength(0);
            double[,] l = Cholesky(a);
            var inverse = new double[n, n];
            for (int col = 0; col < n; col++)
            {
                var e = new double[n];
                e[col] = 1.0;
                // Forward then back substitution yields column col of the inverse.
                double[] x = SolveUpper(l, SolveLower(l, e));
                for (int row = 0; row < n; row++)
                    inverse[row, col] = x[row];
            }
            return inverse;
        }

        /// <summary>Solves L x = b.</summary>
        public static double[] SolveLower(double[,] l, double[] b)
        {
            int n = b.Length;
            var x = new double[n];
            for (int i = 0; i < n; i++)
            {
                double sum = b[i];
                for (int k = 0; k < i; k++)
                    sum -= l[i, k] * x[k];
                // Forward substitution: each x[i] uses the x[k] already found above it.
                x[i] = sum / l[i, i];
            }
            return x;
        }

        /// <summary>Solves L' x = b.</summary>
        public static double[] SolveUpper(double[,] l, double[] b)
        {
            int n = b.Length;
            var x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double sum = b[i];
                for (int k = i + 1; k < n; k++)
                    sum -= l[k, i] * x[k];
                x[i] = sum / l[i, i];
            }
            return x;
        }

        public static double[,] Multiply(double[,] a, double[,] b)
        {
            int n = a.GetLength(0), m = b.GetLength(1), inner = a.GetLength(1);
            var c = new double[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++)
                    for (int k = 0; k < inner; k++)
                        c[i, j] += a[i, k] * b[k, j];
            return c;
        }

        public static double[] Multiply(double[,] a, double[] x)
        {
            int n = a.GetLength(0);
            var y = new double[n];
            for (int i = 0; i < n; i++)
                for (int k = 0; k < x.Length; k++)
                    y[i] += a[i, k] * x[k];
            return y;
        }

        public static double[,] Transpose(double[,] a)
        {
            var t = new double[a.GetLength(1), a.GetLength(0)];
            for (int i = 0; i < a.GetLength(0); i++)
                for (int j = 0; j < a.GetLength(1); j++)
                    t[j, i] = a[i, j];
            return t;
        }
    }
}
