/*
 * Holds two attribute indices without checking them; AttributeModel.QueryErrors reports pairs that
 * are out of range or equal.
 */
namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>A two-way interaction between attributes (0-based indices).</summary>
    public class AttributeInteraction
    {
        public AttributeInteraction() { }

        public AttributeInteraction(int attribute1, int attribute2)
        {
            Attribute1 = attribute1;
            Attribute2 = attribute2;
        }

        public int Attribute1 { get; set; }
        public int Attribute2 { get; set; }
    }
}
