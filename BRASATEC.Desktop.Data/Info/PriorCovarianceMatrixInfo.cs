/*
 * Holds a project's prior covariance matrix as jagged rows, the form the project file stores. It
 * converts these rows to and from the rectangular double[,] form used by the interface. Setting
 * Enabled to a new value, or assigning Matrix, sets IsDirty and raises DirtyChanged. IsDirty and
 * VariableCount are left out of the XML.
 */
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo
{
    /// <summary>The prior covariance matrix of a project, stored in its project file as rows.</summary>
    public class PriorCovarianceMatrixInfo : IPriorCovarianceMatrixInfo, ISupportDirtyEvents
    {
        private bool _enabled;
        private double[][] _matrix;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    SetDirty();
                }
            }
        }

        public double[][] Matrix
        {
            get { return _matrix; }
            set
            {
                // Every assignment marks the info dirty, even the same array, while Enabled does
                // so only when its value changes.
                _matrix = value;
                SetDirty();
            }
        }

        [XmlIgnore]
        public int VariableCount => _matrix?.Length ?? 0;

        /// <summary>The matrix as a copy, or null when none is set.</summary>
        public double[,] GetPriorCovarianceMatrix()
        {
            if (_matrix == null)
            {
                return null;
            }
            // Both dimensions use the row count, so the rows are read as a square; three stored
            // rows give a 3-by-3 copy.
            int n = _matrix.Length;
            var result = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    result[i, j] = _matrix[i][j];
                }
            }
            return result;
        }

        public void SetPriorCovarianceMatrix(double[,] matrix)
        {
            double[][] rows = null;
            if (matrix != null)
            {
                // Copies element by element, so later changes to the caller's array don't reach
                // the stored rows. A null argument clears the matrix.
                rows = new double[matrix.GetLength(0)][];
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i] = new double[matrix.GetLength(1)];
                    for (int j = 0; j < rows[i].Length; j++)
                    {
                        rows[i][j] = matrix[i, j];
                    }
                }
            }
            // Assigning through the Matrix setter is what marks the info dirty.
            Matrix = rows;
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
}
