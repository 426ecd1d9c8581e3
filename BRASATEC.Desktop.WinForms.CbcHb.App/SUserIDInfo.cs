/*
 * Groups three settable strings in a value type, so assignment copies them and unset ones are
 * null.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
	[ExcludeFromCodeCoverage]
	public struct SUserIDInfo
	{
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string Serial { get; set; }
	}
}
