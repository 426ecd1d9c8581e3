/*
 * Keeps the alpha matrix set-up in two layers: Xml* properties that serialization sets without
 * side effects, and XmlIgnore wrappers over the same storage that mark the object dirty when set.
 * CodeCovariates turns one row of raw covariate values into a coded row, and QueryErrors checks
 * only the part chosen by Type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Data.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo;

/// <summary>
/// The alpha matrix set-up stored in a project file (the Xml* members) and used by estimation.
/// Covariates are dummy coded: category j of k (1-based) sets column j, category k none.
/// </summary>
public class AlphaMatrixInfo : IAlphaMatrixInfo, ISupportDirtyEvents, ISupportErrorQueries
{
    /// <summary>
    /// Never null: the XmlCovariates setter swaps null for an empty array, so the counting and
    /// coding members need no null check.
    /// </summary>
    private CovariateVariableInfo[] _covariates = new CovariateVariableInfo[0];

    public AlphaMatrixType XmlType { get; set; }

    public double[] XmlPriorMeans { get; set; }

    public double[][] XmlPriorVariances { get; set; }

    public CovariateVariableInfo[] XmlCovariates
    {
        get { return _covariates; }
        set { _covariates = value ?? new CovariateVariableInfo[0]; }
    }

    [XmlIgnore]
    public AlphaMatrixType Type
    {
        get { return XmlType; }
        set
        {
            // Only a real change marks the object dirty; the other wrappers mark it dirty on every
            // set, even with an equal value.
            if (XmlType != value)
            {
                XmlType = value;
                SetDirty();
            }
        }
    }

    [XmlIgnore]
    public AlphaMatrixType DefaultType => AlphaMatrixType.Default;

    [XmlIgnore]
    public IEnumerable<CovariateVariableInfo> CovariateInfo
    {
        get { return _covariates; }
        set
        {
            XmlCovariates = value?.ToArray();
            SetDirty();
        }
    }

    [XmlIgnore]
    public double[] CustomPriorAlphaMeans
    {
        get { return XmlPriorMeans; }
        set
        {
            // The array is kept by reference, so later edits by the caller change the stored means
            // without marking the object dirty.
            XmlPriorMeans = value;
            SetDirty();
        }
    }

    /// <summary>Stored as rows; a get returns a new array.</summary>
    [XmlIgnore]
    public double[,] CustomPriorAlphaVariances
    {
        get
        {
            var rows = XmlPriorVariances;
            if (rows == null)
            {
                return null;
            }
            // The column count comes from the first row; a shorter later row leaves zeros at its
            // end, and an empty list gives a 0 by 0 array.
            var result = new double[rows.Length, rows.Length == 0 ? 0 : rows[0].Length];
            for (int i = 0; i < rows.Length; i++)
            {
                for (int j = 0; j < rows[i].Length; j++)
                {
                    result[i, j] = rows[i][j];
                }
            }
            return result;
        }
        set
        {
            XmlPriorVariances = value == null ? null : Enumerable.Range(0, value.GetLength(0))
                .Select(i => Enumerable.Range(0, value.GetLength(1)).Select(j => value[i, j]).ToArray()).ToArray();
            SetDirty();
        }
    }

    [XmlIgnore]
    public int NumCovariates => _covariates.Length;

    [XmlIgnore]
    public int NumIncludedCovariates => _covariates.Count(c => c.Include);

    /// <summary>
    /// The 1 counts the constant column that CodeCovariates places first.
    /// </summary>
    [XmlIgnore]
    public int NumCodedCovariates => 1 + _covariates.Where(c => c.Include).Sum(c => c.CodedCount);

    /// <summary>
    /// values is indexed by covariate position, excluded ones included; a numeric 7.5 followed by a
    /// categorical value 2 with CodedCount 2 gives [1, 7.5, 0, 1].
    /// </summary>
    public double[] CodeCovariates(double[] values)
    {
        var coded = new List<double> { 1.0 };
        for (int i = 0; i < _covariates.Length; i++)
        {
            var covariate = _covariates[i];
            if (!covariate.Include)
            {
                continue;
            }
            if (covariate.Type == VariableType.Categorical)
            {
                for (int j = 1; j <= covariate.CodedCount; j++)
                {
                    // Exact equality: a value of 0, one above CodedCount or one that is not whole
                    // sets no column.
                    coded.Add(values[i] == j ? 1.0 : 0.0);
                }
            }
            else
            {
                coded.Add(values[i]);
            }
        }
        return coded.ToArray();
    }

    public void SetCovariate(int index, bool include, string label, VariableType type, int categoryCount)
    {
        // index must lie within the existing array; this replaces an entry and never grows the
        // list.
        _covariates[index] = new CovariateVariableInfo(include, label, type, categoryCount);
        SetDirty();
    }

    public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
    {
        var errors = new ErrorQueryResultList();
        if (Type == AlphaMatrixType.Covariates)
        {
            foreach (var covariate in _covariates.Where(c => c.Include && c.Type == VariableType.Categorical && c.CategoryCount < 2))
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The categorical covariate '{covariate.Label}' needs at least 2 categories.");
            }
        }
        // Each row must be non-null with as many entries as there are rows; 2 rows of 3 are
        // reported, while a null matrix is not.
        if (Type == AlphaMatrixType.CustomPrior && XmlPriorVariances != null && XmlPriorVariances.Any(r => r == null || r.Length != XmlPriorVariances.Length))
        {
            errors.Add(ErrorQueryResultType.Error, "Error: The custom prior alpha variances must form a square matrix.");
        }
        return errors;
    }

    public event DirtyEventHandler DirtyChanged;

    [XmlIgnore]
    public bool IsDirty { get; private set; }

    public void SetDirty()
    {
        IsDirty = true;
        DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
    }

    public void ClearDirty()
    {
        IsDirty = false;
        DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
    }
}
