using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Files.Readers.Conjoint.LegacyAtt
{
    public static class LegacyAttributeFileReaderExtensions
    {
        /// <summary>The tasks of an ATT file as task list items.</summary>
        public static IEnumerable<CbcChoiceTaskListItem> ToCbcChoiceTaskListItemList(this IEnumerable<(string Label, CbcChoiceTaskType Type, bool Include)> tasks) =>
            tasks.Select(t => new CbcChoiceTaskListItem(t.Label, t.Type, t.Include));
    }
}
