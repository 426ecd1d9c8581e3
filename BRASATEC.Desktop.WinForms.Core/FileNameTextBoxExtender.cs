using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Marks a text box's text in the error colour while it names no existing file with an allowed extension.</summary>
public class FileNameTextBoxExtender : Component, IExtenderProvider
{
    private sealed class Settings
    {
        public bool Enabled;
        public Color ErrorColor = Color.Red;
        public Color TextColor;
        public string[] Extensions = new string[0];
    }

    private readonly Dictionary<TextBox, Settings> _boxes = new();

    public FileNameTextBoxExtender(IContainer container) => container?.Add(this);

    public bool CanExtend(object extendee) => extendee is TextBox;

    public void SetEnabled(TextBox box, bool enabled)
    {
        var settings = Get(box);
        // The handler is only added or removed when the state actually changes, so repeated calls
        // never subscribe twice.
        if (enabled && !settings.Enabled) { box.TextChanged += Box_TextChanged; }
        else if (!enabled && settings.Enabled) { box.TextChanged -= Box_TextChanged; }
        settings.Enabled = enabled;
        Mark(box);
    }

    public void SetErrorColor(TextBox box, Color color) { Get(box).ErrorColor = color; Mark(box); }

    /// <summary>Allowed extensions such as ".csv", separated by ';', ',' or '|'; empty allows any.</summary>
    public void SetExtensions(TextBox box, string extensions)
    {
        // For example, "*.csv; .txt" gives ".csv" and ".txt". The '*' is stripped so entries can
        // be compared with Path.GetExtension.
        Get(box).Extensions = (extensions ?? string.Empty).Split(new[] { ';', ',', '|' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => x.Trim().TrimStart('*')).ToArray();
        Mark(box);
    }

    /// <summary>Whether the box names an existing file with an allowed extension.</summary>
    public bool IsValid(TextBox box)
    {
        string file = box.Text.Trim();
        var extensions = Get(box).Extensions;
        // Empty or blank text is invalid. Extensions are compared ignoring case, and File.Exists
        // is false for a directory.
        return file.Length > 0 && File.Exists(file) &&
            (extensions.Length == 0 || extensions.Any(x => string.Equals(Path.GetExtension(file), x, StringComparison.OrdinalIgnoreCase)));
    }

    private Settings Get(TextBox box)
    {
        // The box's colour at first use is remembered and put back whenever its text becomes
        // valid.
        if (!_boxes.TryGetValue(box, out var settings)) { _boxes[box] = settings = new Settings { TextColor = box.ForeColor }; }
        return settings;
    }

    private void Box_TextChanged(object sender, EventArgs e) => Mark((TextBox)sender);

    private void Mark(TextBox box)
    {
        var settings = Get(box);
        if (settings.Enabled) { box.ForeColor = IsValid(box) ? settings.TextColor : settings.ErrorColor; }
    }
}
