using System;
using System.Windows.Forms;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Lists the choice tasks with their label, kind and whether estimation uses them.</summary>
public class TaskFilterView : UserControl
{
    private readonly DataGridView _grid = new()
    {
        Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false
    };
    private readonly Button _rebuild = new() { Text = "Build task list from data file...", AutoSize = true };
    private ICbcChoiceTaskListItemList _tasks;
    private Action _rebuildList, _changed;
    private bool _filling;

    public TaskFilterView()
    {
        _grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Include", Width = 60 });
        _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Task", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        var type = new DataGridViewComboBoxColumn { HeaderText = "Type", Width = 100 };
        type.Items.AddRange(nameof(CbcChoiceTaskType.Random), nameof(CbcChoiceTaskType.Fixed));
        _grid.Columns.Add(type);
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
        buttons.Controls.Add(_rebuild);
        Controls.Add(_grid);
        Controls.Add(buttons);
        _rebuild.Click += (s, e) => _rebuildList?.Invoke();
        // A check box click is taken at once: Mono raises neither CellValueChanged nor a dirty state for it.
        _grid.CellContentClick += (s, e) => { if (e.ColumnIndex == 0 && e.RowIndex >= 0) Apply(e.RowIndex, 0, _grid.Rows[e.RowIndex].Cells[0].EditedFormattedValue); };
        _grid.CellValueChanged += (s, e) => Apply(e.RowIndex, e.ColumnIndex, _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
    }

    /// <summary>Shows <paramref name="tasks"/>; <paramref name="rebuild"/> rebuilds the list from the data file,
    /// <paramref name="changed"/> runs after each edit.</summary>
    public void Initialize(ICbcChoiceTaskListItemList tasks, Action rebuild, Action changed)
    {
        _tasks = tasks;
        _rebuildList = rebuild;
        _changed = changed;
        RefreshList();
    }

    public void RefreshList()
    {
        _filling = true;
        _grid.Rows.Clear();
        foreach (var task in _tasks ?? (System.Collections.Generic.IEnumerable<CbcChoiceTaskListItem>)new CbcChoiceTaskListItem[0])
        {
            _grid.Rows.Add(task.IncludeTask, task.TaskLabel, task.TaskType.ToString());
        }
        _filling = false;
    }

    private void Apply(int row, int column, object value)
    {
        if (_filling || row < 0)
            return;
        var task = _tasks[row];
        switch (column)
        {
            case 0: task.IncludeTask = value is true || value is CheckState.Checked; break;
            case 1: task.TaskLabel = value as string ?? string.Empty; break;
            default: task.TaskType = (CbcChoiceTaskType)Enum.Parse(typeof(CbcChoiceTaskType), (string)value); break;
        }
        _changed?.Invoke();
    }
}
