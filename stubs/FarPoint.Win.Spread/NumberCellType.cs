// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
namespace FarPoint.Win.Spread.CellType
{
    /// <summary>Shows numbers with up to DecimalPlaces decimals, all of them when FixedPoint.</summary>
    public class NumberCellType
    {
        public int DecimalPlaces { get; set; } = 2;
        public bool FixedPoint { get; set; } = true;

        public string Format(object value)
        {
            return value is double d ? d.ToString(FixedPoint ? "F" + DecimalPlaces : "0." + new string('#', DecimalPlaces)) : System.Convert.ToString(value);
        }
    }
}
