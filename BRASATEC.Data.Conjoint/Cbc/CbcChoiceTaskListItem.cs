namespace BRASATEC.Data.Cbc.Abstractions
{
    /// <summary>A task of the task filter: its label, kind and whether estimation uses it.</summary>
    public class CbcChoiceTaskListItem
    {
        public CbcChoiceTaskListItem() { }

        public CbcChoiceTaskListItem(string taskLabel, CbcChoiceTaskType taskType, bool includeTask)
        {
            TaskLabel = taskLabel;
            TaskType = taskType;
            IncludeTask = includeTask;
        }

        public string TaskLabel { get; set; }
        public CbcChoiceTaskType TaskType { get; set; }
        public bool IncludeTask { get; set; } = true;
    }
}
