/*
 * A category's label and numeric value, defaulting to an empty label and zero.
 */
namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public class VariableCategory
	{
		public string Label { get; set; }
		public double Value { get; set; }

		//Constructor 
		public VariableCategory()
		{
			Label = string.Empty;
			Value = 0.00;
		}
	}
}
