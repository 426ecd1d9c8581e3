using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Forms.Controls;

/// <summary>A check box choosing whether the program checks for a newer version at start.</summary>
public class VersionUpdateOptionView : UserControl
{
    private readonly CheckBox _check = new() { Text = "Check for updates when the software starts", Dock = DockStyle.Fill, Checked = true };

    public VersionUpdateOptionView() => Controls.Add(_check);

    public VersionCheckOptions Option
    {
        get => _check.Checked ? VersionCheckOptions.Check : VersionCheckOptions.DoNotCheck;
        set => _check.Checked = value != VersionCheckOptions.DoNotCheck;
    }
}
