/*
 * Converts an attribute model to and from a flat form of public arrays and settable properties
 * that XML serialization can read and write. The constructor copies each attribute's label,
 * variable type, rank order, price flag, coding and levels, plus the interaction pairs, into new
 * objects. ToAttributeModel rebuilds a model by adding attributes in array order, so each coding
 * is keyed by the index its attribute receives, and then appends the interactions.
 */
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;

namespace BRASATEC.Data.Conjoint.Attributes.XmlSerialization
{
    /// <summary>XML form of an attribute model (the project file's AttributeTable).</summary>
    public class SerializableAttributeModel
    {
        public SerializableAttributeModel() { }

        public SerializableAttributeModel(AttributeModel model)
        {
            Attributes = Enumerable.Range(0, model.Count).Select(a => new SerializableAttribute
            {
                Label = model[a].Label,
                VariableType = model[a].VariableType,
                RankOrder = model[a].RankOrder,
                IsPrice = model[a].IsPrice,
                CodingMethod = model.AttributeCodingMethods[a],
                Levels = model[a].Levels.Select(l => new AttributeLevel(l.Label, l.Value)).ToArray()
            }).ToArray();
            Interactions = model.Interactions.Select(i => new AttributeInteraction(i.Attribute1, i.Attribute2)).ToArray();
        }

        /// <summary>
        /// Empty-array defaults let ToAttributeModel run on an object built with the parameterless
        /// constructor whose arrays were never assigned.
        /// </summary>
        public SerializableAttribute[] Attributes { get; set; } = new SerializableAttribute[0];
        public AttributeInteraction[] Interactions { get; set; } = new AttributeInteraction[0];

        public AttributeModel ToAttributeModel()
        {
            var model = new AttributeModel();
            // A null Attributes or Interactions array is treated as empty, so the result is a
            // model with no attributes or interactions rather than an exception.
            foreach (var a in Attributes ?? new SerializableAttribute[0])
            {
                model.Add(new Attribute(a.Label, a.RankOrder, a.IsPrice, a.VariableType, a.Levels));
                // Count - 1 is the index the attribute just added received, which is the key
                // GetAttributeColumnCount looks up; for example, the third attribute's coding is
                // stored under key 2.
                model.AttributeCodingMethods[model.Count - 1] = a.CodingMethod;
            }
            model.Interactions.AddRange(Interactions ?? new AttributeInteraction[0]);
            return model;
        }

        /// <summary>One attribute with its coding.</summary>
        public class SerializableAttribute
        {
            public string Label { get; set; }
            public VariableType VariableType { get; set; }
            public AttributeRankOrder RankOrder { get; set; }
            public bool IsPrice { get; set; }
            public AttributeCodingMethod CodingMethod { get; set; }
            public AttributeLevel[] Levels { get; set; }
        }
    }
}
