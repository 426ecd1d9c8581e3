/*
 * Direction of a constraint; TwoLinearsConstraint uses it to order its two variables.
 */
namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public enum ConstraintComparator
	{
		LessThan,
		GreaterThan
	}
}
