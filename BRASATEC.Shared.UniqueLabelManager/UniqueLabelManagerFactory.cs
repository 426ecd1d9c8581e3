/*
 * Builds a new UniqueLabelManager from the given settings on each call, so managers never share
 * registered labels.
 */
namespace BRASATEC.Shared.UniqueLabelManager
{
    /// <inheritdoc/>
    public class UniqueLabelManagerFactory : IUniqueLabelManagerFactory
    {
        /// <inheritdoc/>
        public IUniqueLabelManager Create(bool caseSensitive = false, bool onlyHandleSuffixes = false, string suffix = null)
        {
            // A null suffix is passed on unchanged, and the constructor then uses the default "
            // ({0})".
            return new UniqueLabelManager(caseSensitive, onlyHandleSuffixes, suffix);
        }
    }
}
