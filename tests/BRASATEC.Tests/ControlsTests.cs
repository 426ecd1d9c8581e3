/*
 * Exercises WinForms helpers. A combo box is bound to enum values. A numeric text box extender and
 * a NumberSetting flag out-of-range values without rejecting them. A closed GroupPanel reopens
 * when its header is clicked, even with a child docked inside it.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using Xunit;

namespace BRASATEC.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void ComboBoxHelperSelectedValueIsTheEnumValue()
        {
            var combo = new ComboBox();
            ComboBoxHelper<StartupOption>.CreateHelpers(ref combo, new[] { StartupOption.ShowPage, StartupOption.DoNotShowPage });
            Assert.Equal(2, combo.Items.Count);
            combo.SelectedValue = StartupOption.DoNotShowPage;
            Assert.Equal(StartupOption.DoNotShowPage, (StartupOption)combo.SelectedValue);
            // The displayed text differs from the enum member's name, so the helper supplies its
            // own caption for each value.
            Assert.Equal("do not show the start page", combo.Text);
        }

        [Fact]
        public void NumericTextBoxExtenderKeepsItsSettingsAndFlagsOutOfRange()
        {
            var extender = new NumericTextBoxExtender(null);
            var box = new TextBox();
            var color = box.ForeColor;
            extender.SetAllowDecimal(box, false);
            extender.SetDefault(box, 5D);
            extender.SetMin(box, 2D);
            extender.SetMax(box, 30D);
            extender.SetEnabled(box, true);
            Assert.Equal(5D, extender[box].Default);
            Assert.False(extender[box].AllowDecimal);

            // 31 exceeds Max 30, so the text turns red. 30 is within range and restores the colour
            // captured before any setting was applied.
            box.Text = "31";
            Assert.Equal(System.Drawing.Color.Red, box.ForeColor);
            box.Text = "30";
            Assert.Equal(color, box.ForeColor);
        }

        [Fact]
        public void ClosedGroupPanelOpensOnAHeaderClickWithABottomDockedChildInside()
        {
            using var form = new Form { ClientSize = new Size(300, 300) };
            var panel = new GroupPanel { Text = "Covariates", Dock = DockStyle.Top, Height = 200 };
            panel.Controls.Add(new Button { Text = "Refresh", Dock = DockStyle.Bottom, Height = 26 });
            form.Controls.Add(panel);
            form.Show();
            panel.Closed = true;

            // The click goes to whatever sits at the header point, as the mouse's would.
            var header = new Point(panel.Width - 14, 9);
            // If a child occupies the header point, the click goes to that child rather than the
            // panel, so the panel must react to clicks arriving through its children.
            var target = panel.GetChildAtPoint(header) ?? panel;
            // OnMouseClick is protected, so it is invoked by reflection to raise a left click
            // without a real mouse.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X, header.Y, 0) });

            Assert.False(panel.Closed);
            // Reopening restores the height the panel had before it closed.
            Assert.Equal(200, panel.Height);
        }

        [Fact]
        public void NumberSettingFlagsAValueOutOfRange()
        {
            var setting = new NumberSetting { Min = 2D, Max = 30D, AllowDecimal = false };
            int changes = 0;
            setting.ValueChanged += (s, e) => changes++;
            // An out-of-range value is stored as given, and IsValid reports the breach. Both
            // assignments raise ValueChanged, hence the count of 2.
            setting.Value = 31D;
            Assert.Equal(31D, setting.Value);
            Assert.False(setting.IsValid());
            setting.Value = 30D;
            Assert.True(setting.IsValid());
            Assert.Equal(2, changes);
        }
    }
}
