/*
 * Checked list box that mirrors the include flags of an ITaskListInfo. Assigning TaskInfo loads
 * every task label with its include state. Each user check change is written straight back through
 * SetIncludeTask, so item index i always stands for task i.
 */
using BRASATEC.Desktop.Data.HbReg.Core;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    /// <summary>
    /// GUI view that allows choosing specific tasks for HB Regression.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TaskFilterMiniView : CheckedListBox
    {
        ITaskListInfo taskInfo;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITaskListInfo TaskInfo
        {
            // The property is write-only, and each assignment reloads the whole list.
            set
            {
                this.taskInfo = value;
                this.LoadInfo();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskFilterMiniView()
        {
            this.IntegralHeight = false;
            this.CheckOnClick = true;
        }

        /// <summary>
        /// Loads all information into the view.
        /// </summary>
        public void LoadInfo()
        {
            // Loading is skipped in the designer and while no task info is set, and the existing
            // items are then left as they are.
            if (!this.DesignMode && this.taskInfo != null)
            {
                this.Items.Clear();
                int taskCount = this.taskInfo.GetTaskCount();

                for (int i = 0; i < taskCount; ++i)
                {
                    this.Items.Add(this.taskInfo.GetTaskLabel(i), this.taskInfo.GetIncludeTask(i));
                }
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // ItemCheck is raised before the box changes state, so the new state is taken from
            // NewValue rather than from the item itself.
            base.OnItemCheck(ice);

            // save the change in state
            if (!this.DesignMode && this.taskInfo != null)
            {
                this.taskInfo.SetIncludeTask(ice.Index, ice.NewValue == CheckState.Checked);
            }
        }
    }
}
