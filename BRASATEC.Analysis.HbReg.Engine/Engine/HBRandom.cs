/*
 * Draws the sampler's random variates from one System.Random. Normal uses the Box–Muller
 * transform, Gamma uses rejection sampling, truncated normals invert an approximate normal
 * distribution function, and Wishart matrices are built from gamma and normal draws. Phi and
 * InversePhi are the two approximations the truncated draw relies on.
 */
using System;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>The random draws of the sampler: normal, gamma, truncated normal and Wishart.</summary>
    internal class HBRandom
    {
        private readonly Random _random;

        /// <summary>A seed of 0 starts from the clock.</summary>
        public HBRandom(int seed)
        {
            _random = seed == 0 ? new Random() : new Random(seed);
        }

        /// <summary>Uniform on (0, 1].</summary>
        public double Uniform() => 1.0 - _random.NextDouble();

        /// <summary>
        /// Box–Muller: the first uniform sets the radius and the second sets the angle.
        /// </summary>
        public double Normal() => Math.Sqrt(-2.0 * Math.Log(Uniform())) * Math.Cos(2.0 * Math.PI * Uniform());

        /// <summary>Gamma(shape, 1) by Marsaglia and Tsang.</summary>
        public double Gamma(double shape)
        {
            if (shape < 1.0)
                return Gamma(shape + 1.0) * Math.Pow(Uniform(), 1.0 / shape);
            double d = shape - 1.0 / 3.0, c = 1.0 / Math.Sqrt(9.0 * d);
            while (true)
            {
                double x = Normal(), v = Math.Pow(1.0 + c * x, 3);
                // v must be positive before Log(v) is taken; a rejected candidate loops with fresh
                // draws.
                if (v > 0 && Math.Log(Uniform()) < 0.5 * x * x + d - d * v + d * Math.Log(v))
                    return d * v;
            }
        }

        /// <summary>A normal draw restricted to [lo, hi] by inverting the distribution function.</summary>
        public double TruncatedNormal(double mean, double sd, double lo, double hi)
        {
            // An empty or inverted interval returns lo without drawing.
            if (lo >= hi)
                return lo;
            double a = (lo - mean) / sd, b = (hi - mean) / sd;
            // An interval wholly above the mean is mirrored below it, so Phi works near 0 rather
            // than near 1, where 1 − tiny rounds away. The final clamp keeps approximation error
            // inside [lo, hi].
            double z = a > 0 ? -StandardTruncated(-b, -a) : StandardTruncated(a, b);
            return Math.Min(hi, Math.Max(lo, mean + sd * z));
        }

        private double StandardTruncated(double a, double b)
        {
            double pa = Phi(a), pb = Phi(b);
            // Maps a uniform into [Phi(a), Phi(b)] and inverts it; when the two probabilities
            // coincide, a is returned.
            return pb > pa ? InversePhi(pa + _random.NextDouble() * (pb - pa)) : a;
        }

        /// <summary>A draw of W(df, inverse(scale)) (its inverse is an inverse-Wishart draw with scale <paramref name="scale"/>), by Bartlett's decomposition.</summary>
        public double[,] Wishart(double df, double[,] scale)
        {
            int k = scale.GetLength(0);
            // df must exceed k − 1 so every gamma shape (df − i)/2 is positive. L factors the
            // inverse of scale, and the result is L A A' L'.
            double[,] l = HBMatrix.Cholesky(HBMatrix.Inverse(scale));
            var a = new double[k, k];
            for (int i = 0; i < k; i++)
            {
                // Each diagonal entry is the square root of a chi-square with df − i degrees of
                // freedom, drawn as 2·Gamma((df − i)/2); the entries below it are standard
                // normals.
                a[i, i] = Math.Sqrt(2.0 * Gamma((df - i) / 2.0));
                for (int j = 0; j < i; j++)
                    a[i, j] = Normal();
            }
            double[,] la = HBMatrix.Multiply(l, a);
            return HBMatrix.Multiply(la, HBMatrix.Transpose(la));
        }

        private static double Phi(double x)
        {
            double z = Math.Abs(x) / Math.Sqrt(2.0), t = 1.0 / (1.0 + 0.5 * z);
            double erfc = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 + t * (-0.18628806
                + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 + t * (-0.82215223 + t * 0.17087277)))))))));
            // erfc is taken at |x|/√2, so a negative x uses Phi(x) = 1 − Phi(−x).
            return x >= 0 ? 1.0 - 0.5 * erfc : 0.5 * erfc;
        }

        /// <summary>Acklam's rational approximation of the normal quantile.</summary>
        private static double InversePhi(double p)
        {
            double[] a = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
            double[] b = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
            double[] c = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
            double[] d = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };
            if (p <= 0.0)
                return double.NegativeInfinity;
            if (p >= 1.0)
                return double.PositiveInfinity;
            // The tails apply the q-based formula to the smaller of p and 1 − p and set the sign
            // by the side; the middle uses the r-based formula.
            if (p < 0.02425 || p > 1 - 0.02425)
            {
                double q = Math.Sqrt(-2.0 * Math.Log(Math.Min(p, 1 - p)));
                double x = (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
                return p < 0.5 ? x : -x;
            }
            double r = p - 0.5, s = r * r;
            return (((((a[0] * s + a[1]) * s + a[2]) * s + a[3]) * s + a[4]) * s + a[5]) * r / (((((b[0] * s + b[1]) * s + b[2]) * s + b[3]) * s + b[4]) * s + 1);
        }
    }
}
