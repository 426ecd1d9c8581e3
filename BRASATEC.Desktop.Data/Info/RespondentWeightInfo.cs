/*
 * Holds a project's weighting variable and turns a respondent's demographic values into a weight.
 * The variable is a 1-based demographic index, and 0 means no weighting. Only a change to a
 * different value marks the info dirty and raises DirtyChanged.
 */
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.RespondentWeightInfo
{
    /// <summary>The respondent weighting choice of a project, stored in its project file.</summary>
    public class RespondentWeightInfo : IRespondentWeightInfo, ISupportDirtyEvents
    {
        private int _variable;

        public int WeightingVariable
        {
            get { return _variable; }
            set
            {
                if (_variable != value)
                {
                    _variable = value;
                    SetDirty();
                }
            }
        }

        /// <summary>The value of the weighting variable, or 1 without weighting.</summary>
        public double GetRespondentWeight(double[] demographics)
        {
            // The 1-based variable is shifted to a 0-based index. For example, variable 3 returns
            // demographics[2], and variable 0 gives every respondent a weight of 1. A missing
            // value stored as NaN becomes a NaN weight.
            return _variable == 0 ? 1.0 : demographics[_variable - 1];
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
