using System.Linq;

namespace BRASATEC.Extensions.Core
{
    /// <summary>Helpers for matrices stored as double[][] or double[,].</summary>
    public static class MatrixExtensions
    {
        public static int RowCount(this double[][] matrix) => matrix.Length;

        public static int ColumnCount(this double[][] matrix) => matrix.Length == 0 ? 0 : matrix[0].Length;

        public static int RowCount(this double[,] matrix) => matrix.GetLength(0);

        public static double[][] ToJaggedMatrix(this double[,] matrix)
        {
            var result = new double[matrix.GetLength(0)][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new double[matrix.GetLength(1)];
                for (int j = 0; j < result[i].Length; j++)
                    result[i][j] = matrix[i, j];
            }
            return result;
        }

        /// <summary>A one-row matrix holding the row.</summary>
        public static double[][] ToJaggedMatrix(this double[] row) => new[] { row.Copy() };

        /// <summary>The row with the value appended as a last column.</summary>
        public static double[] ConcatColumn(this double[] row, double value) => row.Concat(new[] { value }).ToArray();

        /// <summary>The rows of the first matrix followed by those of the second.</summary>
        public static double[][] ConcatRows(this double[][] top, double[][] bottom) => top.Concat(bottom).ToArray();

        public static T[] Copy<T>(this T[] array) => (T[])array?.Clone();

        public static double[][] Copy(this double[][] matrix) => matrix?.Select(r => r?.Copy()).ToArray();
    }
}
