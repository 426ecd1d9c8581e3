namespace BRASATEC.Desktop.WinForms.HbReg.Utilities
{
    /// <summary>Licence product codes under the names the HB-Reg views use.</summary>
    public enum ProductCode
    {
        NativeToRespSize = (int)BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.HBReg
    }
}
