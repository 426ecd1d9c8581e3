/*
 * Holds the identity record stored inside a utility archive, and converts it to and from an XML
 * string with the shared serializer.
 */
using System;
using BRASATEC.Data.XmlSerializers.Core;

namespace BRASATEC.Desktop.Data.HbReg.Utilities
{
	public class UtilityArchiveInfo
	{
		public string Generator { get; set; }
		public string Project { get; set; }
		public int DependentVariable { get; set; }
		public DateTime Created { get; set; }

		public UtilityArchiveInfo()
		{
			DependentVariable = -1;
		}

		public override string ToString()
		{
			return XmlSerializer<UtilityArchiveInfo>.WriteToString(this, "");
		}

		/// <summary>
		/// This is the reverse of ToString, and UtilityManager uses it to parse each archive's
		/// projectid.xml entry.
		/// </summary>
		public static UtilityArchiveInfo FromString(string s)
		{
			return XmlSerializer<UtilityArchiveInfo>.ReadFromString(s, "");
		}
	}
}
