namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Reports that a control grew (positive) or shrank (negative) by <paramref name="numPixels"/>.</summary>
public delegate void HeightChangedHandler(object sender, int numPixels);
