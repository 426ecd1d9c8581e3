/*
 * Holds an ordered list of utility constraints that callers add to and read back by 0-based index,
 * and reports the object as changed when they do. Each Add method builds a CbcConstraint with its
 * unused fields set to 0 and passes it to AddConstraint, which appends it and marks the object
 * dirty. Each Get method reads back only the fields its constraint type uses. The Constraints
 * property copies the list in both directions for XML, and QueryErrors reports self-comparisons
 * only while Enabled is true.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    /// <summary>The constraint list of a CBC project, stored in its project file.</summary>
    public class ConstraintInfo : IConstraintInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        private List<CbcConstraint> _constraints = new List<CbcConstraint>();
        private bool _enabled;

        public event DirtyEventHandler DirtyChanged;

        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Only an actual change marks the object dirty, so assigning the value it already
                // holds raises no DirtyChanged event.
                if (_enabled != value)
                {
                    _enabled = value;
                    SetDirty();
                }
            }
        }

        public CbcConstraint[] Constraints
        {
            // The getter returns a copy, so editing the array leaves the stored list unchanged;
            // the setter also copies, treats null as empty and does not mark the object dirty.
            get => _constraints.ToArray();
            set => _constraints = new List<CbcConstraint>(value ?? new CbcConstraint[0]);
        }

        [XmlIgnore]
        public int ConstraintCount => _constraints.Count;

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public CbcConstraintType GetConstraintType(int index) => _constraints[index].Type;

        public void GetLevelConstraint(int index, out int attribute, out int level1, out int level2)
        {
            var c = _constraints[index];
            attribute = c.Attribute;
            level1 = c.Level1;
            level2 = c.Level2;
        }

        public void GetLinearZeroConstraint(int index, out int attribute, out CbcConstraintComparator comparator)
        {
            attribute = _constraints[index].Attribute;
            comparator = _constraints[index].Comparator;
        }

        public void GetTwoLinearsConstraint(int index, out int attribute1, out CbcConstraintComparator comparator, out int attribute2)
        {
            var c = _constraints[index];
            attribute1 = c.Attribute;
            comparator = c.Comparator;
            attribute2 = c.Attribute2;
        }

        /// <summary>
        /// Level constraints always store GreaterThan, meaning level1 must have the higher utility;
        /// GetLevelConstraint does not return the comparator.
        /// </summary>
        public void AddLevelConstraint(int attribute, int level1, int level2) =>
            AddConstraint(new CbcConstraint(CbcConstraintType.Level, attribute, level1, level2, CbcConstraintComparator.GreaterThan, 0));

        public void AddLinearZeroConstraint(int attribute, CbcConstraintComparator comparator) =>
            AddConstraint(new CbcConstraint(CbcConstraintType.Linear, attribute, 0, 0, comparator, 0));

        public void AddTwoLinearsConstraint(int attribute1, CbcConstraintComparator comparator, int attribute2) =>
            AddConstraint(new CbcConstraint(CbcConstraintType.Linear2, attribute1, 0, 0, comparator, attribute2));

        public void AddConstraint(CbcConstraint constraint)
        {
            _constraints.Add(constraint);
            SetDirty();
        }

        /// <summary>Errors for constraints that compare a level or an attribute with itself.</summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var list = new ErrorQueryResultList();
            // Because Enabled is part of the loop condition, a disabled list reports no errors.
            // Messages number constraints from 1, so index 0 is reported as "Constraint #1".
            for (int i = 0; Enabled && i < _constraints.Count; i++)
            {
                var c = _constraints[i];
                if ((c.Type == CbcConstraintType.Level && c.Level1 == c.Level2) || (c.Type == CbcConstraintType.Linear2 && c.Attribute == c.Attribute2))
                {
                    list.Add(ErrorQueryResultType.Error, $"Error: Constraint #{i + 1} compares a term with itself.");
                }
            }
            return list;
        }

        /// <summary>
        /// The event is raised on every call, even when the object is already dirty.
        /// </summary>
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
