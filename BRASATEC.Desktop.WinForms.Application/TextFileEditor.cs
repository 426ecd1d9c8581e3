/*
 * A window that loads a text file, lets it be edited, and saves it with the Save button. That
 * button's enabled state doubles as the unsaved-changes flag, which closing checks before offering
 * to save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A window to view, edit and save a text data file.</summary>
    public class TextFileEditor : Form
    {
        private readonly TextBox _text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, AcceptsTab = true };
        private readonly ToolStripButton _save = new ToolStripButton("Save") { Enabled = false };
        private string _file;

        public TextFileEditor()
        {
            Size = new Size(700, 500);
            var tools = new ToolStrip();
            tools.Items.Add(_save);
            Controls.Add(_text);
            Controls.Add(tools);
            // Edits enable saving only once a file is loaded.
            _text.TextChanged += (s, e) => _save.Enabled = _file != null;
            _save.Click += (s, e) => SaveFile();
        }

        /// <summary>The file shown; setting it reads the file.</summary>
        public string DataFile
        {
            get => _file;
            set
            {
                // The file is read first, so a failed read leaves the current file and text
                // unchanged.
                _text.Text = File.ReadAllText(value);
                _text.Select(0, 0);
                _file = value;
                // Setting the text raised TextChanged, so saving is disabled again for the freshly
                // loaded file.
                _save.Enabled = false;
                Text = Path.GetFileName(value);
            }
        }

        public Font DataFont { set { if (value != null) _text.Font = value; } }

        private void SaveFile()
        {
            try
            {
                File.WriteAllText(_file, _text.Text);
                // Saving stays enabled when the write throws, so the changes still count as
                // unsaved.
                _save.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base runs first so other handlers can cancel. The question is asked only when
            // there are unsaved changes.
            base.OnClosing(e);
            if (e.Cancel || !_save.Enabled)
                return;
            var answer = MessageBox.Show(this, $"'{_file}' has changed. Would you like to save it?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
                SaveFile();
            // Closing stops on Cancel, or on Yes when the save failed and left saving enabled.
            e.Cancel = answer == DialogResult.Cancel || _save.Enabled && answer == DialogResult.Yes;
        }
    }
}
