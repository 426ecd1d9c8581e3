/*
 * Holds one respondent's ID, optional demographic values and tasks, each task being an array of
 * variable values. The factory methods copy the task sequence into a new array but keep the
 * demographics array as passed, so later edits to that array show through.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public class Respondent
	{
		public string RespondentID { get; private set; }
		public double[] Demographics { get; private set; }
		public Task[] Tasks { get; private set; }

		/// <summary>
		/// Leaves Demographics null until AddDemographics fills it.
		/// </summary>
		public static Respondent Create(string strRespID, IEnumerable<Task> colTasks)
		{
			return new Respondent
			{
				RespondentID = strRespID,
				Tasks = colTasks.ToArray()
			};
		}
		public static Respondent Create(string strRespID, double[] adDemographics, IEnumerable<Task> colTasks)
		{
			return new Respondent
			{
				RespondentID = strRespID,
				Demographics = adDemographics,
				Tasks = colTasks.ToArray()
			};
		}

		/// <summary>
		/// Replaces any existing demographics rather than appending to them.
		/// </summary>
		public void AddDemographics(double[] adDemographics)
		{
			Demographics = adDemographics;
		}

		public class Task
		{
			public double[] Variables { get; private set; }

			public static Task Create(double[] adVariables)
			{
				return new Task
				{
					Variables = adVariables
				};
			}
		}
	}
}
