/*
 * Holds an attribute's label, its type flags and an ordered, mutable list of levels, reached by
 * index or by enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>A conjoint attribute: a label and its levels.</summary>
    public class Attribute
    {
        private readonly List<AttributeLevel> _levels = new List<AttributeLevel>();

        /// <summary>
        /// Chains to the label constructor with an empty label.
        /// </summary>
        public Attribute() : this(string.Empty) { }

        public Attribute(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Levels are copied into the attribute's own list in the order given; a null sequence
        /// leaves the list empty.
        /// </summary>
        public Attribute(string label, AttributeRankOrder rankOrder, bool isPrice, VariableType variableType, IEnumerable<AttributeLevel> levels = null) : this(label)
        {
            RankOrder = rankOrder;
            IsPrice = isPrice;
            VariableType = variableType;
            if (levels != null)
            {
                _levels.AddRange(levels);
            }
        }

        public string Label { get; set; }
        public VariableType VariableType { get; set; }
        public AttributeRankOrder RankOrder { get; set; }
        public bool IsPrice { get; set; }

        public int Count => _levels.Count;

        /// <summary>
        /// The index is 0-based; an index outside 0..Count-1 throws, as List does.
        /// </summary>
        public AttributeLevel this[int level]
        {
            get => _levels[level];
            set => _levels[level] = value;
        }

        /// <summary>
        /// Exposes the live list as IEnumerable, so it reflects later Add and indexer changes.
        /// </summary>
        public IEnumerable<AttributeLevel> Levels => _levels;

        public void Add(AttributeLevel level) => _levels.Add(level);

        /// <summary>True when some level carries a value other than 0.</summary>
        public bool AreLevelValuesInitialized() => _levels.Any(l => l.Value != 0);
    }
}
