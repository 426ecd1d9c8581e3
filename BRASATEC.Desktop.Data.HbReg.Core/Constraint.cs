/*
 * Defines the serializable base for the constraint kinds and one ordering across all of them. Each
 * constraint carries a comparator and a kind tag. The derived constructors set the kind tag, and
 * XML serialization skips it. CompareTo sorts first by the constraint's variable, using the first
 * variable for two-linear constraints. It then sorts by kind, with part-worth before linear-zero
 * before two-linear, and finally by fields specific to each kind.
 */
using System;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    /// <summary>
    /// These attributes let XmlSerializer write and read the three derived kinds through
    /// Constraint-typed members, such as the Constraints array of ConstraintInfo. A new subclass
    /// needs its own entry here, or it cannot be serialized that way.
    /// </summary>
    [XmlInclude(typeof(PartWorthConstraint))]
    [XmlInclude(typeof(LinearZeroConstraint))]
    [XmlInclude(typeof(TwoLinearsConstraint))]
    public abstract class Constraint : IComparable
    {
        #region Properties
        public ConstraintComparator Comparator { get; set; }
        #endregion Properties

        #region LoseScope
        /// <summary>
        /// This property is not serialized. After XML reading it holds whatever the derived
        /// constructor set, which is how the kind tag comes back.
        /// </summary>
        [XmlIgnore]
        public ConstraintType Type { get; protected set; }
        #endregion LoseScope

        #region Methods
        /// <summary>
        /// Derived kinds build display text from variable labels that they look up through both
        /// arguments.
        /// </summary>
        public abstract string ToString(IVariableInfo varinfo, IConstraintDataProvider provider);

        /// <summary>
        /// Equal variables are ordered by kind: a PartWorthConstraint sorts before a
        /// LinearZeroConstraint, which sorts before a TwoLinearsConstraint. Each cross-kind pair
        /// returns opposite signs depending on which side is this.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Constraint)
            {
                if (this is PartWorthConstraint)
                {
                    PartWorthConstraint pw1 = this as PartWorthConstraint;

                    if (obj is PartWorthConstraint)
                    {
                        PartWorthConstraint pw2 = obj as PartWorthConstraint;

                        // Unlike the other branches, this one reduces the string comparison to -1
                        // or 1 before comparing categories. Example: with the same variable,
                        // categories (2,1) against (2,3) tie on Category1 and return -1 from
                        // Category2.
                        int iComp = pw1.Variable.CompareTo(pw2.Variable);

                        if (iComp < 0)
                            return -1;

                        if (iComp > 0)
                            return 1;

                        if (pw1.Category1 < pw2.Category1)
                            return -1;

                        if (pw1.Category1 > pw2.Category1)
                            return 1;

                        if (pw1.Category2 < pw2.Category2)
                            return -1;

                        if (pw1.Category2 > pw2.Category2)
                            return 1;

                        return 0;
                    }

                    if (obj is LinearZeroConstraint)
                    {
                        LinearZeroConstraint lz2 = obj as LinearZeroConstraint;

                        int iComp = pw1.Variable.CompareTo(lz2.Variable);

                        if (iComp != 0)
                            return iComp;

                        return -1;
                    }

                    if (obj is TwoLinearsConstraint)
                    {
                        TwoLinearsConstraint tl2 = obj as TwoLinearsConstraint;

                        int iComp = pw1.Variable.CompareTo(tl2.Variable1);

                        if (iComp != 0)
                            return iComp;

                        return -1;
                    }
                }
                else if (this is LinearZeroConstraint)
                {
                    LinearZeroConstraint lz1 = this as LinearZeroConstraint;

                    if (obj is PartWorthConstraint)
                    {
                        PartWorthConstraint pw2 = obj as PartWorthConstraint;

                        int iComp = lz1.Variable.CompareTo(pw2.Variable);

                        if (iComp != 0)
                            return iComp;

                        return 1;
                    }

                    if (obj is LinearZeroConstraint)
                    {
                        LinearZeroConstraint lz2 = obj as LinearZeroConstraint;
                        // Two linear-zero constraints on the same variable compare equal, whatever
                        // their comparators.
                        return lz1.Variable.CompareTo(lz2.Variable);
                    }

                    if (obj is TwoLinearsConstraint)
                    {
                        TwoLinearsConstraint tl2 = obj as TwoLinearsConstraint;

                        int iComp = lz1.Variable.CompareTo(tl2.Variable1);

                        if (iComp != 0)
                            return iComp;

                        return -1;
                    }
                } 
                else if (this is TwoLinearsConstraint)
                {
                    TwoLinearsConstraint tl1 = this as TwoLinearsConstraint;

                    if (obj is PartWorthConstraint)
                    {
                        PartWorthConstraint pw2 = obj as PartWorthConstraint;

                        int iComp = tl1.Variable1.CompareTo(pw2.Variable);
                        
                        if (iComp != 0)
                            return iComp;

                        return 1;
                    }

                    if (obj is LinearZeroConstraint)
                    {
                        LinearZeroConstraint lz2 = obj as LinearZeroConstraint;

                        int iComp = tl1.Variable1.CompareTo(lz2.Variable);
                        
                        if (iComp != 0)
                            return iComp;

                        return 1;
                    }

                    if (obj is TwoLinearsConstraint)
                    {
                        TwoLinearsConstraint tl2 = obj as TwoLinearsConstraint;

                        // The second variable is consulted only when the first variables tie.
                        int iComp = tl1.Variable1.CompareTo(tl2.Variable1);

                        if (iComp != 0)
                            return iComp;
                        else
                            return tl1.Variable2.CompareTo(tl2.Variable2);
                    }
                }
            }

            // This is reached when obj is null or not a Constraint, or when either side is a kind
            // not handled above. The result is -1 in every such case.
            return -1;
        }
        #endregion Methods
    }
}
