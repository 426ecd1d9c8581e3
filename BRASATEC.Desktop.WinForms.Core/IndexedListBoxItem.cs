namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A list box entry that carries an index and shows its label.</summary>
public class IndexedListBoxItem
{
    public int Index { get; set; }

    public string Label { get; set; }

    public override string ToString() => Label;
}
