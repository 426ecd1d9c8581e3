using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Binds a combo box to enum values, showing each value's [Description] (else its name).</summary>
public static class ComboBoxHelper<T>
{
    /// <summary>Fills <paramref name="comboBox"/> so that its SelectedValue is the chosen value of type T.</summary>
    public static void CreateHelpers(ref ComboBox comboBox, IEnumerable<T> values)
    {
        // Its own binding context lets SelectedValue work before the combo sits on a form.
        comboBox.BindingContext ??= new BindingContext();
        comboBox.DataSource = null;
        comboBox.Items.Clear();
        comboBox.DisplayMember = nameof(KeyValuePair<T, string>.Value);
        comboBox.ValueMember = nameof(KeyValuePair<T, string>.Key);
        comboBox.DataSource = values.Distinct().Select(v => new KeyValuePair<T, string>(v, Describe(v))).ToList();
    }

    private static string Describe(T value)
    {
        var field = typeof(T).GetField(value.ToString());
        var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
        return attribute?.Description ?? value.ToString();
    }
}
