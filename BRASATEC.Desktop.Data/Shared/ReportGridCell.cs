using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>One cell of a report grid.</summary>
    public class ReportGridCell
    {
        public ReportGridCell(object value, string format, ReportGridAlignment alignment)
        {
            Value = value;
            Format = format;
            Alignment = alignment;
        }

        public object Value { get; }
        public string Format { get; }
        public ReportGridAlignment Alignment { get; }

        /// <summary>The value as text, formatted by <see cref="Format"/> when it is formattable.</summary>
        public string Text => Value is IFormattable f && Format != null ? f.ToString(Format, null) : Convert.ToString(Value) ?? string.Empty;
    }
}
