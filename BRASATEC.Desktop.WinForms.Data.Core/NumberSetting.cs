/*
 * Combines a label and a right-aligned text box into one number field. Box_TextChanged parses the
 * text with the sign and decimal rules, updates the stored value and raises ValueChanged only when
 * the number differs. Mark then colours the box and sets a range tool tip. KeyPress filters keys,
 * and leaving the box with text that does not parse puts back the last number.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>A labelled number box with a default and an allowed range; out-of-range text shows in the error colour.</summary>
public class NumberSetting : UserControl
{
    /// <summary>Which side of the control the number box sits on.</summary>
    public enum NumberFieldAlignment
    {
        Left,
        Right
    }

    private readonly Label _label = new() { Dock = DockStyle.Fill, AutoEllipsis = true };
    private readonly TextBox _box = new() { Dock = DockStyle.Right, Width = 75, TextAlign = HorizontalAlignment.Right };
    private readonly ToolTip _tip = new();
    /// <summary>
    /// Min and Max start at 0, so any value other than 0 shows in the error colour until a range is
    /// set.
    /// </summary>
    private double _value, _min, _max;
    private bool _allowDecimal = true, _allowNegative = true;
    private Color _errorColor = Color.Red, _textColor = SystemColors.ControlText;
    private string _outOfRangeText = "This value must be between {0} and {1}.";

    public NumberSetting()
    {
        Controls.Add(_label);
        Controls.Add(_box);
        _box.Text = "0";
        _box.TextChanged += Box_TextChanged;
        _box.KeyPress += Box_KeyPress;
        // Text that parses but is out of range is kept on leaving; only text that is no number is
        // replaced.
        _box.Leave += (s, e) => { if (!TryParse(out _)) { _box.Text = Format(_value); } };
    }

    /// <summary>Raised when the number in the box changes, whether typed or set.</summary>
    public event EventHandler ValueChanged;

    public override string Text { get => _label.Text; set => _label.Text = value; }

    public double Value
    {
        get => _value;
        // Setting writes the box's text; Box_TextChanged then stores the number and raises
        // ValueChanged, so the getter tracks the last parsed text.
        set => _box.Text = Format(value);
    }

    public double Default { get; set; }

    public double Min { get => _min; set { _min = value; Mark(); } }

    public double Max { get => _max; set { _max = value; Mark(); } }

    public bool AllowDecimal { get => _allowDecimal; set { _allowDecimal = value; Mark(); } }

    public bool AllowNegative { get => _allowNegative; set { _allowNegative = value; Mark(); } }

    public Color ErrorColor { get => _errorColor; set { _errorColor = value; Mark(); } }

    /// <summary>
    /// Also colours the label.
    /// </summary>
    public Color TextColor { get => _textColor; set { _textColor = value; _label.ForeColor = value; Mark(); } }

    /// <summary>Tool tip shown while the value is out of range; {0} and {1} are the minimum and maximum.</summary>
    public string OutOfRangeText { get => _outOfRangeText; set { _outOfRangeText = value; Mark(); } }

    public ContentAlignment TextAlign { get => _label.TextAlign; set => _label.TextAlign = value; }

    public NumberFieldAlignment NumberFieldAlign
    {
        get => _box.Dock == DockStyle.Left ? NumberFieldAlignment.Left : NumberFieldAlignment.Right;
        set => _box.Dock = value == NumberFieldAlignment.Left ? DockStyle.Left : DockStyle.Right;
    }

    public int NumberFieldWidth { get => _box.Width; set => _box.Width = value; }

    /// <summary>Whether the box holds a number within Min and Max.</summary>
    public bool IsValid() => TryParse(out double value) && value >= _min && value <= _max;

    private string Format(double value) => value.ToString(CultureInfo.CurrentCulture);

    private bool TryParse(out double value)
    {
        // Example: with AllowNegative false, "-3" fails to parse, so it is neither stored nor
        // valid.
        var style = (_allowNegative ? NumberStyles.AllowLeadingSign : NumberStyles.None) |
            (_allowDecimal ? NumberStyles.AllowDecimalPoint : NumberStyles.None) | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
        return double.TryParse(_box.Text, style, CultureInfo.CurrentCulture, out value);
    }

    private void Box_TextChanged(object sender, EventArgs e)
    {
        // Text that does not parse, such as empty text, leaves the previous value in place.
        if (TryParse(out double value) && value != _value)
        {
            _value = value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
        Mark();
    }

    private void Box_KeyPress(object sender, KeyPressEventArgs e)
    {
        var format = NumberFormatInfo.CurrentInfo;
        string key = e.KeyChar.ToString();
        // Control characters such as Backspace pass; pasted text raises no KeyPress and is checked
        // only by parsing.
        e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) ||
            (_allowDecimal && key == format.NumberDecimalSeparator) || (_allowNegative && key == format.NegativeSign));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) { _tip.Dispose(); }
        base.Dispose(disposing);
    }

    private void Mark()
    {
        bool valid = IsValid();
        _box.ForeColor = valid ? _textColor : _errorColor;
        // Example: Min 1 and Max 10 give "This value must be between 1 and 10."; a valid value
        // clears the tool tip with null.
        _tip.SetToolTip(_box, valid ? null : string.Format(_outOfRangeText ?? string.Empty, _min, _max));
    }
}
