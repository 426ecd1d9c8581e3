using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Two lists, available and selected items, with buttons that move items between them.</summary>
public class DoublePaneSelectView : UserControl
{
    /// <summary>One item: its label and whether it is in the selected list.</summary>
    public struct DoublePaneSelectItem
    {
        public string Label;
        public bool Selected;
    }

    /// <summary>Raised when the user moves item <paramref name="iItem"/> into (true) or out of the selected list.</summary>
    public delegate void DoublePaneItemSelected(int iItem, bool bSelected);

    private readonly Label _availableLabel = new() { Dock = DockStyle.Top, Height = 18 };
    private readonly Label _selectedLabel = new() { Dock = DockStyle.Top, Height = 18 };
    private readonly ListBox _available = new() { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
    private readonly ListBox _selected = new() { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
    /// <summary>
    /// The position in this array is the index reported by ItemSelected.
    /// </summary>
    private DoublePaneSelectItem[] _items = new DoublePaneSelectItem[0];

    public DoublePaneSelectView()
    {
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1 };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
        var add = new Button { Text = ">", Width = 40, Top = 40 };
        var remove = new Button { Text = "<", Width = 40, Top = 70 };
        var buttons = new Panel { Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[] { add, remove });
        table.Controls.Add(Pane(_available, _availableLabel), 0, 0);
        table.Controls.Add(buttons, 1, 0);
        table.Controls.Add(Pane(_selected, _selectedLabel), 2, 0);
        Controls.Add(table);
        add.Click += (s, e) => MoveItems(_available, true);
        remove.Click += (s, e) => MoveItems(_selected, false);
    }

    public event DoublePaneItemSelected ItemSelected;

    public string AvailableListLabel { get => _availableLabel.Text; set => _availableLabel.Text = value; }

    public string SelectedListLabel { get => _selectedLabel.Text; set => _selectedLabel.Text = value; }

    public DoublePaneSelectItem[] Items
    {
        get => _items;
        // Null becomes an empty array. The array itself is kept, so MoveItems writes Selected into
        // the caller's array.
        set { _items = value ?? new DoublePaneSelectItem[0]; Fill(); }
    }

    protected override void OnContextMenuStripChanged(System.EventArgs e)
    {
        base.OnContextMenuStripChanged(e);
        _available.ContextMenuStrip = _selected.ContextMenuStrip = ContextMenuStrip;
    }

    private static Panel Pane(ListBox list, Label label)
    {
        var panel = new Panel { Dock = DockStyle.Fill };
        panel.Controls.Add(list);
        // The label is added after the list, so it docks first and takes the top, and the list
        // fills what remains.
        panel.Controls.Add(label);
        return panel;
    }

    private void Fill()
    {
        // Both lists are rebuilt from _items. Each item goes to the list that matches its Selected
        // flag.
        foreach (var (list, selected) in new[] { (_available, false), (_selected, true) })
        {
            list.BeginUpdate();
            list.Items.Clear();
            for (int i = 0; i < _items.Length; i++)
            {
                // Index keeps the item's position in _items, so a listed entry maps back to its
                // item.
                if (_items[i].Selected == selected) { list.Items.Add(new IndexedListBoxItem { Index = i, Label = _items[i].Label }); }
            }
            list.EndUpdate();
        }
    }

    private void MoveItems(ListBox from, bool select)
    {
        // The indices are read before Fill, because Fill clears the lists and their selection.
        var moved = from.SelectedItems.Cast<IndexedListBoxItem>().Select(x => x.Index).ToList();
        foreach (int i in moved) { _items[i].Selected = select; }
        Fill();
        // Events are raised after both lists are rebuilt, one per moved item.
        foreach (int i in moved) { ItemSelected?.Invoke(i, select); }
    }
}
