using System.Collections.Generic;

namespace BRASATEC.Shared.UniqueLabelManager
{
    /// <summary>
    /// For dealing with apps that want to ensure that label names are unique, when the source strings don't have to be.
    /// </summary>
    public interface IUniqueLabelManager : IEqualityComparer<string>
    {
        /// <summary>
        /// Empties the list of registered labels.
        /// </summary>
        void Clear();

        /// <summary>
        /// If CaseSensitive is true, "A" will be treated as unique even if "a" is already in the list of registered labels.
        /// </summary>
        bool CaseSensitive { get; set; }

        /// <summary>
        /// If true, a numeric sequence at the end of the source string is not incremented; instead a bracketed number is
        /// incremented or the suffix is appended. If false, a numeric sequence at the end of the source string is
        /// incremented, if there is one.
        /// </summary>
        bool OnlyHandleSuffixes { get; set; }

        /// <summary>
        /// The labels almost always come in through Add(), but also through Uniqueify() which both checks if a submitted label is
        /// unique and returns a unique label, in the same call.
        /// </summary>
        void Add(string label, bool enforceUnique = true);

        /// <summary>
        /// Adds each of the given labels.
        /// </summary>
        void AddRange(IEnumerable<string> labels, bool enforceUnique = true);

        /// <summary>
        /// Remove the selected label, and allow it to become unique if called again.
        /// </summary>
        void Remove(string label);

        /// <summary>
        /// Returns true if no matching label is registered yet.
        /// </summary>
        bool IsUnique(string label);

        /// <summary>
        /// Adjusts the label until it is unique, by incrementing a trailing number or appending the suffix. If addToList is true,
        /// the resulting label is registered.
        /// </summary>
        string Uniqueify(string label, bool addToList = true);

        /// <summary>
        /// Gets a list of names registered, for user to see.
        /// </summary>
        IEnumerable<string> RegisteredLabels { get; }

        /// <summary>
        /// The format for inserting an index, in the event that "A" is already in the list, and another "A" is registered.
        /// </summary>
        string Suffix { get; set; }
    }
}
