// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
namespace FarPoint.Win.Spread
{
    public enum ClipboardOptions { AllHeaders, NoHeaders }
    public enum SplitBoxPolicy { Always, AsNeeded, Never }
    public enum ScrollBarPolicy { Always, AsNeeded, Never }
    public enum TabStripPolicy { Always, AsNeeded, Never }
    public enum VisualStyles { Auto, On, Off }
    /// <summary>Blank leaves header cells without their own text empty; otherwise they show their 1-based number.</summary>
    public enum HeaderAutoText { Numbers, Letters, Blank }
    public enum OperationMode { Normal, ReadOnly }
    public enum DefaultSpreadSkins { Default, Classic }
    public enum DefaultSkins { Default, Classic }
}

namespace FarPoint.Win.Spread.Model
{
    public enum ReferenceStyle { A1, R1C1 }
}
