/*
 * Disposable reader that returns one Respondent for each ReadNextRespondent call.
 */
using System;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface IDataFile : IDisposable
	{
		void Close();
		bool ReadNextRespondent(out Respondent respondent);
	}
}
