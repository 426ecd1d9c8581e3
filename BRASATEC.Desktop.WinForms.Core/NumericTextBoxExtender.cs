using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>
///  Lets a text box take only numbers: filters keys, shows out-of-range or unreadable text in the error colour and
///  puts the default back when the box is left holding no number.
/// </summary>
public class NumericTextBoxExtender : Component, IExtenderProvider
{
    /// <summary>The number rules of one text box.</summary>
    public sealed class Settings
    {
        private readonly Action _changed;
        private double _min = double.MinValue, _max = double.MaxValue;

        internal Settings(Action changed) => _changed = changed;

        public double Default { get; set; }

        public double Min { get => _min; set { _min = value; _changed(); } }

        public double Max { get => _max; set { _max = value; _changed(); } }

        public bool AllowDecimal { get; set; } = true;

        public bool AllowNegative { get; set; } = true;

        public bool Enabled { get; internal set; }

        public Color ErrorColor { get; set; } = Color.Red;

        internal Color TextColor;
    }

    private readonly Dictionary<TextBox, Settings> _boxes = new();

    public NumericTextBoxExtender(IContainer container) => container?.Add(this);

    public bool CanExtend(object extendee) => extendee is TextBox;

    /// <summary>The rules of <paramref name="box"/>, created on first use.</summary>
    public Settings this[TextBox box]
    {
        get
        {
            if (!_boxes.TryGetValue(box, out var settings))
            {
                _boxes[box] = settings = new Settings(() => Mark(box)) { TextColor = box.ForeColor };
            }
            return settings;
        }
    }

    public void SetEnabled(TextBox box, bool enabled)
    {
        var settings = this[box];
        if (enabled && !settings.Enabled)
        {
            box.KeyPress += Box_KeyPress;
            box.TextChanged += Box_TextChanged;
            box.Leave += Box_Leave;
        }
        else if (!enabled && settings.Enabled)
        {
            box.KeyPress -= Box_KeyPress;
            box.TextChanged -= Box_TextChanged;
            box.Leave -= Box_Leave;
        }
        settings.Enabled = enabled;
        Mark(box);
    }

    public void SetDefault(TextBox box, double value) => this[box].Default = value;

    public void SetMin(TextBox box, double value) => this[box].Min = value;

    public void SetMax(TextBox box, double value) => this[box].Max = value;

    public void SetAllowDecimal(TextBox box, bool value) => this[box].AllowDecimal = value;

    public void SetAllowNegative(TextBox box, bool value) => this[box].AllowNegative = value;

    public void SetErrorColor(TextBox box, Color color) { this[box].ErrorColor = color; Mark(box); }

    private bool IsValid(TextBox box)
    {
        var settings = this[box];
        var style = NumberStyles.Integer | (settings.AllowDecimal ? NumberStyles.AllowDecimalPoint : 0);
        return double.TryParse(box.Text, style, CultureInfo.CurrentCulture, out double value) &&
            (settings.AllowNegative || value >= 0) && value >= settings.Min && value <= settings.Max;
    }

    private void Box_KeyPress(object sender, KeyPressEventArgs e)
    {
        var settings = this[(TextBox)sender];
        var format = NumberFormatInfo.CurrentInfo;
        string key = e.KeyChar.ToString();
        e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) ||
            (settings.AllowDecimal && key == format.NumberDecimalSeparator) || (settings.AllowNegative && key == format.NegativeSign));
    }

    private void Box_TextChanged(object sender, EventArgs e) => Mark((TextBox)sender);

    private void Box_Leave(object sender, EventArgs e)
    {
        var box = (TextBox)sender;
        if (!double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out _))
        {
            box.Text = this[box].Default.ToString(CultureInfo.CurrentCulture);
        }
    }

    private void Mark(TextBox box)
    {
        var settings = this[box];
        if (settings.Enabled) { box.ForeColor = IsValid(box) ? settings.TextColor : settings.ErrorColor; }
    }
}
