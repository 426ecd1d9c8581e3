using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    /// <summary>The utility constraints of a CBC project (0-based attribute and level indices).</summary>
    public interface IConstraintInfo
    {
        int ConstraintCount { get; }
        CbcConstraintType GetConstraintType(int index);
        void GetLevelConstraint(int index, out int attribute, out int level1, out int level2);
        void GetLinearZeroConstraint(int index, out int attribute, out CbcConstraintComparator comparator);
        void GetTwoLinearsConstraint(int index, out int attribute1, out CbcConstraintComparator comparator, out int attribute2);

        /// <summary>Level 1 of the attribute must have the higher utility.</summary>
        void AddLevelConstraint(int attribute, int level1, int level2);
        void AddLinearZeroConstraint(int attribute, CbcConstraintComparator comparator);
        void AddTwoLinearsConstraint(int attribute1, CbcConstraintComparator comparator, int attribute2);
    }
}
