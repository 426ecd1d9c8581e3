namespace BRASATEC.Analysis.Cbc.Constraints
{
    /// <summary>Kind of a utility constraint; written to the engine as Int16 in this order.</summary>
    public enum CbcConstraintType
    {
        /// <summary>One level of a part-worth attribute above another.</summary>
        Level = 0,
        /// <summary>The sign of a linear coefficient.</summary>
        Linear = 1,
        /// <summary>One linear coefficient against another.</summary>
        Linear2 = 2
    }

    public enum CbcConstraintComparator
    {
        LessThan = 0,
        GreaterThan = 1
    }

    /// <summary>
    /// A utility constraint (0-based indices): Level, level 1 preferred to level 2 of an attribute;
    /// Linear, the attribute's coefficient compared with 0; Linear2, attribute's coefficient compared with attribute 2's.
    /// </summary>
    public class CbcConstraint
    {
        public CbcConstraint() { }

        public CbcConstraint(CbcConstraintType type, int attribute, int level1, int level2, CbcConstraintComparator comparator, int attribute2)
        {
            Type = type;
            Attribute = attribute;
            Level1 = level1;
            Level2 = level2;
            Comparator = comparator;
            Attribute2 = attribute2;
        }

        public CbcConstraintType Type { get; set; }
        public int Attribute { get; set; }
        public int Level1 { get; set; }
        public int Level2 { get; set; }
        public CbcConstraintComparator Comparator { get; set; }
        public int Attribute2 { get; set; }
    }
}
