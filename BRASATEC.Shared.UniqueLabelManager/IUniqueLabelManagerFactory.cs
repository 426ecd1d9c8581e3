namespace BRASATEC.Shared.UniqueLabelManager
{
    /// <summary>
    /// Meant to be used with DI. Creates managers that help keep column labels unique, even when the source strings are not.
    /// </summary>
    public interface IUniqueLabelManagerFactory
    {
        /// <summary>
        /// For dealing with apps that want to ensure that label names are unique, when the source strings don't have to be.
        /// </summary>
        IUniqueLabelManager Create(bool caseSensitive = false, bool onlyHandleSuffixes = false, string suffix = null);
    }
}
