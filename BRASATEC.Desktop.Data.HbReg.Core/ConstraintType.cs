/*
 * Kinds of constraint; TwoLinearsConstraint sets TwoLinears in its constructor.
 */
namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public enum ConstraintType
	{
		PartWorth,
		LinearZero,
		TwoLinears
	}
}
