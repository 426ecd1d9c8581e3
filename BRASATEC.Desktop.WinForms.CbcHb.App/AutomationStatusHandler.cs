namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    /// <summary>Receives the status messages of an automated estimation.</summary>
    public delegate void AutomationStatusHandler(string message);
}
