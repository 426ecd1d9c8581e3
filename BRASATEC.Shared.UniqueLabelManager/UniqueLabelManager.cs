using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;

namespace BRASATEC.Shared.UniqueLabelManager
{
    /// <summary>
    /// For dealing with apps that want to ensure that label names are unique, when the source strings don't have to be.
    /// </summary>
    public class UniqueLabelManager : IUniqueLabelManager
    {
        #region Constructor

        /// <summary>
        /// Sets case sensitivity, suffix handling and the suffix format, which defaults to " ({0})".
        /// </summary>
        public UniqueLabelManager(bool caseSensitive = false, bool onlyHandleSuffixes = false, string suffix = null)
        {
            CaseSensitive = caseSensitive;
            OnlyHandleSuffixes = onlyHandleSuffixes;
            // A null suffix falls back to " ({0})". The format must hold {0} for the index.
            Suffix = suffix ?? DefaultSuffix;
        }

        private const string DefaultSuffix = " ({0})";

        #endregion Constructor

        #region Public properties

        /// <summary>
        /// Empties the list of registered labels.
        /// </summary>
        public void Clear()
        {
            _labels.Clear();
        }

        /// <summary>
        /// If CaseSensitive is true, "A" will be treated as unique even if "a" is already in the list of registered labels.
        /// </summary>
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// If true, a numeric sequence at the end of the source string is not incremented; instead a bracketed number is
        /// incremented or the suffix is appended. If false, a numeric sequence at the end of the source string is
        /// incremented, if there is one.
        /// </summary>
        public bool OnlyHandleSuffixes { get; set; }

        /// <summary>
        /// The labels almost always come in through Add(), but also through Uniqueify() which both checks if a submitted label is
        /// unique and returns a unique label, in the same call.
        /// </summary>
        public void Add(string label, bool enforceUnique = true)
        {
            // Only Add checks uniqueness with the case rules. Passing false for enforceUnique lets
            // duplicates in, and later Uniqueify calls then step past them.
            if (enforceUnique && !IsUnique(label))
                throw new Exception("This label already exists");

            _labels.Add(label);
        }

        /// <summary>
        /// Adds each of the given labels.
        /// </summary>
        public void AddRange(IEnumerable<string> labels, bool enforceUnique = true)
        {
            foreach (var s in labels)
                Add(s, enforceUnique);
        }

        /// <summary>
        /// Remove the selected label, and allow it to become unique if called again.
        /// </summary>
        public void Remove(string label)
        {
            _labels.Remove(label);
        }

        /// <summary>
        /// Returns true if no matching label is registered yet.
        /// </summary>
        public bool IsUnique(string label)
        {
            // Matching goes through this class's own Equals and GetHashCode, so "A" and "a" clash
            // unless CaseSensitive is true. The set itself uses the default comparer, so Add and
            // Remove are always case sensitive.
            return !_labels.Contains(label, this);
        }

        /// <summary>
        /// Adjusts the label until it is unique, by incrementing a trailing number or appending the suffix. If addToList is true,
        /// the resulting label is registered.
        /// </summary>
        public string Uniqueify(string label, bool addToList = true)
        {
            if (!IsUnique(label))
            {
                // A plain trailing number is tried first, so "Item (3)" goes to the bracket
                // branches only because the closing bracket ends the label.
                if (!OnlyHandleSuffixes && Regex.IsMatch(label, @"\d+$"))
                {
                    var pattern = @"\d+$";
                    var match = Regex.Match(label, pattern);
                    var root = label.Substring(0, match.Index);
                    // "Can 7" gives root "Can " and 8. A run of digits of any length is parsed
                    // as a BigInteger, so long numbers do not overflow.
                    var suffix = BigInteger.Parse(match.Value, CultureInfo.InvariantCulture) + 1;

                    // Probably not a very common case, but it is possible that there's already a label like "Can 8" on the list,
                    // and "Can 7" is passed in to be uniqueified. In this case, "Can 8" is naively missed, and since "Can 7" would not then
                    // be unique, it would go through the full process of appending a " 8", which is already taken.
                    var target = $"{root}{suffix}";
                    while (!IsUnique(target))
                    {
                        suffix++;
                        target = $"{root}{suffix}";
                    }

                    label = target;
                }

                else if (Regex.IsMatch(label, @"\(\d+\)$"))
                {
                    var pattern = @"\(\d+\)$";
                    var match = Regex.Match(label, pattern);
                    var root = label.Substring(0, match.Index);
                    // "Total (4)" gives root "Total " and 5. Trimming leaves only the digits
                    // because the pattern allows nothing else inside the brackets.
                    var suffix = BigInteger.Parse(match.Value.Trim('(', ')'), CultureInfo.InvariantCulture) + 1;

                    var target = $"{root}({suffix})";
                    while (!IsUnique(target))
                    {
                        suffix++;
                        target = $"{root}({suffix})";
                    }

                    label = target;
                }

                else if (Regex.IsMatch(label, @"\[\d+\]$"))
                {
                    var pattern = @"\[\d+\]$";
                    var match = Regex.Match(label, pattern);
                    var root = label.Substring(0, match.Index);
                    var suffix = BigInteger.Parse(match.Value.Trim('[', ']'), CultureInfo.InvariantCulture) + 1;

                    var target = $"{root}[{suffix}]";
                    while (!IsUnique(target))
                    {
                        suffix++;
                        target = $"{root}[{suffix}]";
                    }

                    label = target;
                }

                else
                {
                    var suffix = 2;
                    // With the default suffix, "Name" becomes "Name (2)". A suffix lacking {0}
                    // would give the same text every time, and the loop below would never end.
                    var target = $"{label}{string.Format(Suffix, suffix)}";

                    // E.g. " 2" was already provided in a submitted string, and the next one is " 3", but " 3" has been registered already ...
                    while (!IsUnique(target))
                    {
                        suffix++;
                        target = $"{label}{string.Format(Suffix, suffix)}";
                    }

                    label = target;
                }
            }

            // The label is stored even when it was already unique, so calling twice with the same
            // text gives two different results.
            if (addToList)
                _labels.Add(label);

            return label;
        }

        /// <summary>
        /// Gets a list of names registered, for user to see.
        /// </summary>
        public IEnumerable<string> RegisteredLabels => _labels.OrderBy(s => s);

        /// <summary>
        /// The format for inserting an index, in the event that "A" is already in the list, and another "A" is registered.
        /// </summary>
        public string Suffix { get; set; }

        #endregion Public properties

        #region Private members

        /// <summary>
        /// This set is built with the default ordinal comparer, not with this class. Remove("a")
        /// therefore leaves "A" registered even when case is ignored.
        /// </summary>
        private readonly HashSet<string> _labels = new HashSet<string>();

        #endregion Private members

        #region Public methods

        public bool Equals(string x, string y)
        {
            // Ignoring case here must match the comparer picked in GetHashCode, or labels that
            // compare equal could hash apart.
            return string.Compare(x, y, !CaseSensitive, CultureInfo.InvariantCulture) == 0;
        }

        public int GetHashCode(string obj)
        {
            var comparer = CaseSensitive ? StringComparer.InvariantCulture : StringComparer.InvariantCultureIgnoreCase;
            // Scaling by 67 keeps equal strings with equal hashes, so it agrees with Equals as
            // long as CaseSensitive does not change while a set built on this comparer is in use.
            return 67 * comparer.GetHashCode(obj);
        }

        #endregion Public methods
    }
}
