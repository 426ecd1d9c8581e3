// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): matrix algebra and random draws.
using System;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>Small dense matrix operations and the normal, gamma and inverse-Wishart draws of the sampler.</summary>
    internal class HbMath
    {
        private readonly Random _random;

        /// <summary>A seed of 0 starts from the clock.</summary>
        public HbMath(int seed) { _random = seed == 0 ? new Random() : new Random(seed); }

        public double Uniform() => 1.0 - _random.NextDouble();

        public double Normal() => Math.Sqrt(-2.0 * Math.Log(Uniform())) * Math.Cos(2.0 * Math.PI * Uniform());

        public double[] Normals(int n)
        {
            var z = new double[n];
            for (int i = 0; i < n; i++) z[i] = Normal();
            return z;
        }

        /// <summary>Gamma(shape, 1) by Marsaglia and Tsang.</summary>
        public double Gamma(double shape)
        {
            if (shape < 1.0)
                return Gamma(shape + 1.0) * Math.Pow(Uniform(), 1.0 / shape);
            double d = shape - 1.0 / 3.0, c = 1.0 / Math.Sqrt(9.0 * d);
            while (true)
            {
                double x = Normal(), v = Math.Pow(1.0 + c * x, 3);
                if (v > 0 && Math.Log(Uniform()) < 0.5 * x * x + d - d * v + d * Math.Log(v))
                    return d * v;
            }
        }

        /// <summary>A draw from the inverse Wishart with <paramref name="df"/> degrees of freedom and scale <paramref name="scale"/> (Bartlett).</summary>
        public double[,] InverseWishart(double df, double[,] scale)
        {
            int k = scale.GetLength(0);
            var l = Cholesky(Inverse(scale));
            var a = new double[k, k];
            for (int i = 0; i < k; i++)
            {
                a[i, i] = Math.Sqrt(2.0 * Gamma((df - i) / 2.0));
                for (int j = 0; j < i; j++) a[i, j] = Normal();
            }
            var la = Multiply(l, a);
            return Inverse(Multiply(la, Transpose(la)));
        }

        /// <summary>The lower factor L of a symmetric positive definite matrix, a = L L'.</summary>
        public static double[,] Cholesky(double[,] a)
        {
            int n = a.GetLength(0);
            var l = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j <= i; j++)
                {
                    double sum = a[i, j];
                    for (int k = 0; k < j; k++) sum -= l[i, k] * l[j, k];
                    if (i != j)
                        l[i, j] = sum / l[j, j];
                    else if (sum > 0)
                        l[i, i] = Math.Sqrt(sum);
                    else
                        throw new InvalidOperationException("A covariance matrix of the estimation is not positive definite.");
                }
            return l;
        }

        /// <summary>The inverse of a symmetric positive definite matrix (by its Cholesky factor).</summary>
        public static double[,] Inverse(double[,] a)
        {
            int n = a.GetLength(0);
            var l = Cholesky(a);
            var inv = new double[n, n];
            for (int col = 0; col < n; col++)
            {
                var x = new double[n];
                for (int i = 0; i < n; i++)
                {
                    double sum = i == col ? 1 : 0;
                    for (int k = 0; k < i; k++) sum -= l[i, k] * x[k];
                    x[i] = sum / l[i, i];
                }
                for (int i = n - 1; i >= 0; i--)
                {
                    double sum = x[i];
                    for (int k = i + 1; k < n; k++) sum -= l[k, i] * x[k];
                    x[i] = sum / l[i, i];
                }
                for (int row = 0; row < n; row++) inv[row, col] = x[row];
            }
            return inv;
        }

        public static double[,] Multiply(double[,] a, double[,] b)
        {
            int n = a.GetLength(0), m = b.GetLength(1), inner = a.GetLength(1);
            var c = new double[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++)
                    for (int k = 0; k < inner; k++) c[i, j] += a[i, k] * b[k, j];
            return c;
        }

        public static double[] Multiply(double[,] a, double[] x)
        {
            var y = new double[a.GetLength(0)];
            for (int i = 0; i < y.Length; i++)
                for (int k = 0; k < x.Length; k++) y[i] += a[i, k] * x[k];
            return y;
        }

        public static double[,] Transpose(double[,] a)
        {
            var t = new double[a.GetLength(1), a.GetLength(0)];
            for (int i = 0; i < a.GetLength(0); i++)
                for (int j = 0; j < a.GetLength(1); j++) t[j, i] = a[i, j];
            return t;
        }

        public static double Dot(double[] a, double[] b)
        {
            double s = 0;
            for (int i = 0; i < a.Length; i++) s += a[i] * b[i];
            return s;
        }
    }
}
