/*
 * A fixed dialog that offers one radio button per option text, with the first option checked,
 * under a description label. Choice maps the checked button back to its position in Options, and
 * only when the dialog was confirmed with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Asks the user to pick one of several options; <see cref="Choice"/> is its index, -1 when cancelled.</summary>
    public class ChoiceForm : Form
    {
        private readonly Label _description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 48, Padding = new Padding(6) };
        private readonly FlowLayoutPanel _options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(12, 0, 0, 0) };
        /// <summary>
        /// Starts empty, so Options never returns null, even before it is set.
        /// </summary>
        private string[] _optionTexts = new string[0];

        public ChoiceForm()
        {
            Size = new Size(420, 260);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var ok = FormLayout.Button("OK", DialogResult.OK);
            var cancel = FormLayout.Button("Cancel", DialogResult.Cancel);
            // The Fill panel is added first so that the later Top label and Bottom button row dock
            // before it and it fills the middle.
            Controls.Add(_options);
            Controls.Add(_description);
            Controls.Add(FormLayout.ButtonRow(ok, cancel));
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Caption { get => Text; set => Text = value; }

        public string Description { get => _description.Text; set => _description.Text = value; }

        public string[] Options
        {
            get => _optionTexts;
            set
            {
                // A null value is treated as no options. The old radio buttons are removed before
                // the new ones are built.
                _optionTexts = value ?? new string[0];
                _options.Controls.Clear();
                for (int i = 0; i < _optionTexts.Length; i++)
                    _options.Controls.Add(new RadioButton { Text = _optionTexts[i], AutoSize = true, Checked = i == 0 });
            }
        }

        /// <summary>Index of the chosen option; -1 when the dialog was not confirmed.</summary>
        public int Choice
        {
            get
            {
                if (DialogResult != DialogResult.OK)
                    return -1;
                // Controls hold only the radio buttons, added in the same order as the texts, so
                // the control index equals the option index.
                for (int i = 0; i < _options.Controls.Count; i++)
                    if (((RadioButton)_options.Controls[i]).Checked)
                        return i;
                // This is reached only when there are no options.
                return -1;
            }
        }
    }
}
