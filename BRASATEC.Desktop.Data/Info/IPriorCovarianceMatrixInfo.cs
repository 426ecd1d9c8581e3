namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo
{
    /// <summary>A user-given prior covariance matrix (square, one row per estimated parameter).</summary>
    public interface IPriorCovarianceMatrixInfo
    {
        int VariableCount { get; }
        double[,] GetPriorCovarianceMatrix();
        void SetPriorCovarianceMatrix(double[,] matrix);
    }
}
