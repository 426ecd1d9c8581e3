using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>One cell of a report grid.</summary>
    public class ReportGridCell
    {
        public ReportGridCell(object value, ReportGridContentType type, string format, ReportGridAlignment alignment, ReportGridCellStyles styles)
        {
            Value = value;
            ContentType = type;
            Format = format;
            Alignment = alignment;
            Styles = styles;
        }

        public object Value { get; }
        public ReportGridContentType ContentType { get; }
        public string Format { get; }
        public ReportGridAlignment Alignment { get; }
        public ReportGridCellStyles Styles { get; }

        /// <summary>The value as text, formatted by <see cref="Format"/> when it is formattable.</summary>
        public string Text => Value is IFormattable f && Format != null ? f.ToString(Format, null) : Convert.ToString(Value) ?? string.Empty;
    }
}
