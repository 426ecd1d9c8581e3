using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>The attributes of a conjoint study, their codings and interactions.</summary>
    public interface IAttributeModel
    {
        int Count { get; }
        Attribute this[int attribute] { get; }

        /// <summary>Coding of each attribute, keyed by its 0-based index.</summary>
        IDictionary<int, AttributeCodingMethod> AttributeCodingMethods { get; }

        List<AttributeInteraction> Interactions { get; }
    }
}
