namespace BRASATEC.Desktop.Legacy.MemoryManagement
{
    /// <summary>Where an engine keeps its working data.</summary>
    public enum MemoryManagementScheme
    {
        Dynamic = 0,
        VirtualMemory = 1
    }

    /// <summary>Memory size units used by the settings.</summary>
    public static class BRASATECMemory
    {
        public const int SizeOfMegabyte = 1024 * 1024;
    }
}
