namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>One level of a conjoint attribute: its label and its numeric value.</summary>
    public class AttributeLevel
    {
        public AttributeLevel() { }

        public AttributeLevel(string label, double value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; set; } = string.Empty;
        public double Value { get; set; }
    }
}
