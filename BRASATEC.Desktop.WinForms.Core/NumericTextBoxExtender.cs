/*
 * Adds number-only behaviour to text boxes through one Settings object per box, kept in a
 * dictionary. SetEnabled hooks the box's KeyPress and TextChanged events. KeyPress drops keys that
 * cannot be part of a number. TextChanged either remembers the text as the last good number or
 * writes that number back, and Mark then recolours the box by whether the text parses within the
 * range. Changing Min, Max or the error colour re-runs Mark, which does nothing until the box is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>
///  Lets a text box take only numbers: filters keys, shows out-of-range text in the error colour and puts the last
///  number back, selected for typing over, when an edit leaves the box holding no number.
/// </summary>
public class NumericTextBoxExtender : Component, IExtenderProvider
{
    /// <summary>The number rules of one text box.</summary>
    public sealed class Settings
    {
        private readonly Action _changed;
        /// <summary>
        /// Unbounded by default, so only the sign and decimal rules limit a value until Min or Max
        /// is set.
        /// </summary>
        private double _min = double.MinValue, _max = double.MaxValue;

        /// <summary>
        /// The callback is the extender's Mark for the owning box, so a range change recolours it
        /// at once.
        /// </summary>
        internal Settings(Action changed) => _changed = changed;

        public double Default { get; set; }

        public double Min { get => _min; set { _min = value; _changed(); } }

        public double Max { get => _max; set { _max = value; _changed(); } }

        public bool AllowDecimal { get; set; } = true;

        public bool AllowNegative { get; set; } = true;

        public bool Enabled { get; internal set; }

        public Color ErrorColor { get; set; } = Color.Red;

        /// <summary>
        /// Colour the box had when its settings were first created; Mark puts it back once the text
        /// is valid.
        /// </summary>
        internal Color TextColor;

        /// <summary>
        /// Last text that parsed in Box_TextChanged; it is written back when an edit leaves
        /// something that does not parse.
        /// </summary>
        internal string Number;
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
                // Created on first use, so every Set call and every handler shares one Settings
                // per box.
                _boxes[box] = settings = new Settings(() => Mark(box)) { TextColor = box.ForeColor };
            }
            return settings;
        }
    }

    public void SetEnabled(TextBox box, bool enabled)
    {
        var settings = this[box];
        // Events are added or removed only on a real change of state, so calling SetEnabled twice
        // with true does not hook the handlers twice.
        if (enabled && !settings.Enabled)
        {
            box.KeyPress += Box_KeyPress;
            box.TextChanged += Box_TextChanged;
        }
        else if (!enabled && settings.Enabled)
        {
            box.KeyPress -= Box_KeyPress;
            box.TextChanged -= Box_TextChanged;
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
        // NumberStyles.Integer already allows a leading sign and surrounding white space;
        // AllowNegative is checked on the parsed value below. Thousands separators are not
        // accepted here.
        var style = NumberStyles.Integer | (settings.AllowDecimal ? NumberStyles.AllowDecimalPoint : 0);
        return double.TryParse(box.Text, style, CultureInfo.CurrentCulture, out double value) &&
            (settings.AllowNegative || value >= 0) && value >= settings.Min && value <= settings.Max;
    }

    private void Box_KeyPress(object sender, KeyPressEventArgs e)
    {
        var settings = this[(TextBox)sender];
        var format = NumberFormatInfo.CurrentInfo;
        string key = e.KeyChar.ToString();
        // Control characters such as Backspace pass; pasted text raises no KeyPress, so
        // Box_TextChanged is what checks it.
        e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) ||
            (settings.AllowDecimal && key == format.NumberDecimalSeparator) || (settings.AllowNegative && key == format.NegativeSign));
    }

    /// <summary>SetEnabled comes before the box's own TextChanged handlers are added, so they read the number put back.</summary>
    private void Box_TextChanged(object sender, EventArgs e)
    {
        var box = (TextBox)sender;
        var settings = this[box];
        if (settings.AllowDecimal ? double.TryParse(box.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out _)
            : int.TryParse(box.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out _))
        {
            settings.Number = box.Text;
        }
        else
        {
            // Example: with Number "12", deleting both digits leaves empty text, which fails to
            // parse, so "12" comes back fully selected and the next key replaces it.
            box.Text = settings.Number;
            box.SelectAll();
        }
        Mark(box);
    }

    private void Mark(TextBox box)
    {
        var settings = this[box];
        if (settings.Enabled) { box.ForeColor = IsValid(box) ? settings.TextColor : settings.ErrorColor; }
    }
}
