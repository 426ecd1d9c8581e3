using System.Linq;

using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo;

/// <summary>
/// Implements methods related to the alpha matrix info object.
/// </summary>
public static class AlphaMatrixInfoExtensions
{
	/// <summary>
	/// Checks if the alpha matrix type is the default.
	/// </summary>
	/// <remarks>
	/// This method cuts down on code clutter in the applications since it usually
	/// calls <see cref="AlphaMatrixType"/>'s <c>Default</c> rather than the plain
	/// integer 0 (zero).
	/// </remarks>
	/// <returns><c>true</c> if the type is default, <c>false</c> otherwise</returns>
	public static bool IsDefault(this AlphaMatrixInfo matrix)
	{
		// Only Default counts; both other types return false.
		return matrix.XmlType == AlphaMatrixType.Default;
	}

	/// <summary>
	/// Clones an XML alpha matrix.
	/// </summary>
	/// <param name="matrix">Alpha matrix to clone</param>
	/// <returns>The cloned object</returns>
	public static AlphaMatrixInfo Clone(this AlphaMatrixInfo matrix)
	{
		// Prior means and variances go through Copy so edits to the clone do not reach the
		// original.
		return new AlphaMatrixInfo
		{
			XmlType = matrix.XmlType,
			XmlPriorMeans = matrix.XmlPriorMeans.Copy(),
			XmlPriorVariances = matrix.XmlPriorVariances.Copy(),
			XmlCovariates = matrix.XmlCovariates.Select(info => new CovariateVariableInfo(info.Include, info.Label, info.Type, info.CategoryCount)).ToArray()
		};
	}
}
