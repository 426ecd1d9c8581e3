using System;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    /// <summary>Kind of content of a report grid cell.</summary>
    public enum ReportGridContentType
    {
        Text
    }

    public enum ReportGridAlignment
    {
        Left,
        Right
    }

    [Flags]
    public enum ReportGridCellStyles
    {
        None = 0,
        Bold = 1,
        /// <summary>A grid view draws the cell without its inner padding.</summary>
        IgnoreItemPadding = 2
    }
}
