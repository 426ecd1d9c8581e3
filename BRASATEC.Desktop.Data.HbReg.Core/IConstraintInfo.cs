/*
 * Holds an enable flag and an indexed list of constraints, edited through add, set and remove
 * calls that return bool.
 */
namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface IConstraintInfo
	{
		bool Enabled { get; set; }

		int ConstraintCount { get; }

		Constraint GetConstraint(int idx);
		bool SetConstraint(int idx, Constraint con);
		bool AddConstraint(Constraint con);
		bool RemoveConstraint(int idx);
	}
}
