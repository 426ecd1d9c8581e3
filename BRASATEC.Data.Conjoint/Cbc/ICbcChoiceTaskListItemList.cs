using System.Collections.Generic;

namespace BRASATEC.Data.Cbc.Abstractions
{
    /// <summary>The task filter list, in task order.</summary>
    public interface ICbcChoiceTaskListItemList : IEnumerable<CbcChoiceTaskListItem>
    {
        int Count { get; }
        CbcChoiceTaskListItem this[int index] { get; }
        void Clear();
        void AddRange(IEnumerable<CbcChoiceTaskListItem> items);
    }

    /// <summary>List implementation of <see cref="ICbcChoiceTaskListItemList"/>.</summary>
    public class CbcChoiceTaskListItemList : List<CbcChoiceTaskListItem>, ICbcChoiceTaskListItemList
    {
    }
}
