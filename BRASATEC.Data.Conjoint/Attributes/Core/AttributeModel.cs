/*
 * Keeps a conjoint project's attributes in order, together with a coding method per attribute
 * index and a list of two-way interactions. Every attribute enters through Add, which gives its
 * index a part-worth coding; the level-count constructor then overrides the codings it is given.
 * GetCodedParameterCount sums column counts from an extension method. QueryErrors reports a model
 * with no attributes, attributes without levels, and invalid interactions.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.Core
{
    /// <summary>The attribute table of a conjoint project.</summary>
    public class AttributeModel : IAttributeModel, ISupportErrorQueries
    {
        private readonly List<Attribute> _attributes = new List<Attribute>();

        public AttributeModel() { }

        /// <summary>Builds attributes "Attribute n" with levels "Level j" valued j; missing codings are part-worth.</summary>
        public AttributeModel(int[] levelCounts, string[] labels = null, AttributeCodingMethod[] aAttributeCodingMethods = null)
        {
            // A null levelCounts builds an empty model.
            for (int a = 0; a < (levelCounts?.Length ?? 0); a++)
            {
                var attribute = new Attribute(labels?[a] ?? $"Attribute {a + 1}");
                for (int j = 0; j < levelCounts[a]; j++)
                {
                    // Level values run from 1 to the level count, so AreLevelValuesInitialized is
                    // true for any attribute built here with at least one level.
                    attribute.Add(new AttributeLevel($"Level {j + 1}", j + 1));
                }
                Add(attribute);
                // Codings are taken only for indices present in the array; the other attributes
                // keep part-worth from Add.
                if (aAttributeCodingMethods != null && a < aAttributeCodingMethods.Length)
                {
                    AttributeCodingMethods[a] = aAttributeCodingMethods[a];
                }
            }
        }

        public AttributeModel(IEnumerable<Attribute> attributes)
        {
            foreach (var attribute in attributes)
            {
                Add(attribute);
            }
        }

        public int Count => _attributes.Count;

        public Attribute this[int attribute] => _attributes[attribute];

        /// <summary>
        /// Keyed by the 0-based attribute index that Add assigns.
        /// </summary>
        public IDictionary<int, AttributeCodingMethod> AttributeCodingMethods { get; } = new Dictionary<int, AttributeCodingMethod>();

        /// <summary>
        /// Interactions are not checked when added; QueryErrors reports the invalid ones.
        /// </summary>
        public List<AttributeInteraction> Interactions { get; } = new List<AttributeInteraction>();

        /// <summary>Appends an attribute, coded part-worth until told otherwise.</summary>
        public void Add(Attribute attribute)
        {
            _attributes.Add(attribute);
            // After the append, the new attribute's index is Count - 1.
            AttributeCodingMethods[_attributes.Count - 1] = AttributeCodingMethod.PartWorth;
        }

        /// <summary>
        /// All is true on an empty model, so an empty model counts as initialized here.
        /// </summary>
        public bool AreAttributeLevelValuesInitialized() => _attributes.All(a => a.AreLevelValuesInitialized());

        public bool AreAttributeLabelsInitialized() => _attributes.All(a => !string.IsNullOrEmpty(a.Label));

        /// <summary>Coded columns of one attribute; with <paramref name="includeInteractions"/> also those of its interactions.</summary>
        public int GetCodedParameterCount(int attribute, VariableCodingMethod coding, bool includeInteractions)
        {
            int count = this.GetAttributeColumnCount(attribute);
            if (includeInteractions)
            {
                // Each interaction involving the attribute adds the product of both attributes'
                // column counts: attributes with 3 and 2 columns add 6.
                count += Interactions.Where(i => i.Attribute1 == attribute || i.Attribute2 == attribute)
                    .Sum(i => this.GetAttributeColumnCount(i.Attribute1) * this.GetAttributeColumnCount(i.Attribute2));
            }
            return count;
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var list = new ErrorQueryResultList();
            // With no attributes, every interaction is also reported below, since each of its
            // indices is out of range.
            if (Count == 0)
            {
                list.Add(ErrorQueryResultType.Error, "Error: No attributes are defined.");
            }
            for (int a = 0; a < Count; a++)
            {
                if (_attributes[a].Count == 0)
                {
                    list.Add(ErrorQueryResultType.Error, $"Error: Attribute {a + 1} ('{_attributes[a].Label}') has no levels.");
                }
            }
            foreach (var i in Interactions)
            {
                // Both indices must lie in 0..Count-1 and differ; the message shows them 1-based.
                if (i.Attribute1 < 0 || i.Attribute1 >= Count || i.Attribute2 < 0 || i.Attribute2 >= Count || i.Attribute1 == i.Attribute2)
                {
                    list.Add(ErrorQueryResultType.Error, $"Error: The interaction of attributes {i.Attribute1 + 1} and {i.Attribute2 + 1} is not valid.");
                }
            }
            return list;
        }
    }
}
