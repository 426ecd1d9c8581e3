/*
 * A text box with Browse and an optional drop-down button, which validates the file name it holds.
 * Each text change runs GetError, which checks the characters, the extension against FileFilter
 * and, if required, whether the file exists. The result recolours the text, sets the tooltip and
 * raises FileNameChanged. IsValid uses the same check, and Browse fills the box from an open-file
 * dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A file name box with a browse button; shows the name in the error colour while it is not valid.</summary>
    public class FileBrowser : UserControl
    {
        private readonly TextBox _file = new TextBox { Dock = DockStyle.Fill };
        private readonly Button _browse = new Button { Text = "Browse...", Dock = DockStyle.Right, Width = 80 };
        private readonly Button _split = new Button { Text = "▾", Dock = DockStyle.Right, Width = 22, Visible = false };
        private readonly ToolTip _tip = new ToolTip();
        private Color _textColor = SystemColors.WindowText, _errorColor = Color.Red;

        public FileBrowser()
        {
            // The minimum size overrides this, so the control is at least 24 high.
            Height = 20;
            MinimumSize = new Size(0, 24);
            Controls.Add(_file);
            Controls.Add(_browse);
            // Added last, the split button docks first and sits at the far right, with Browse to
            // its left and the text box filling the rest.
            Controls.Add(_split);
            _browse.Click += (s, e) => Browse();
            // Does nothing when no context menu is set.
            _split.Click += (s, e) => ContextMenuStrip?.Show(_split, 0, _split.Height);
            _file.TextChanged += (s, e) => { ShowState(); FileNameChanged?.Invoke(FileName); };
        }

        /// <summary>Raised with the new name whenever the name changes.</summary>
        public event Action<string> FileNameChanged;

        /// <summary>
        /// Null is stored as empty, so GetError never sees a null name.
        /// </summary>
        public string FileName { get => _file.Text; set => _file.Text = value ?? string.Empty; }

        public string FileFilter { get; set; } = string.Empty;
        public bool FileMustExist { get; set; } = true;
        public string BrowseButtonText { get => _browse.Text; set => _browse.Text = value; }
        public string BrowseDialogTitle { get; set; } = string.Empty;
        public string DefaultFolder { get; set; } = string.Empty;
        public Color ErrorColor { get => _errorColor; set { _errorColor = value; ShowState(); } }
        public Color TextColor { get => _textColor; set { _textColor = value; ShowState(); } }
        public string FileNotFoundText { get; set; } = "The file does not exist.";
        public string InvalidCharactersText { get; set; } = "The filename has invalid characters.";
        public string InvalidExtensionText { get; set; } = "The file does not have a correct extension.";

        /// <summary>Shows a drop-down button beside Browse that opens the control's context menu.</summary>
        public bool ShowContextMenuSplit { get => _split.Visible; set => _split.Visible = value; }

        public bool IsValid => GetError() == null;

        /// <summary>Lets the user pick the file.</summary>
        public void Browse()
        {
            // A trailing '|' would leave an unpaired filter part, which the dialog rejects.
            using (var dialog = new OpenFileDialog { Title = BrowseDialogTitle, Filter = FileFilter.TrimEnd('|'), CheckFileExists = FileMustExist })
            {
                // A malformed name yields null here, and Directory.Exists(null) is false, so the
                // dialog starts in DefaultFolder.
                var folder = SafeDirectory(FileName);
                dialog.InitialDirectory = Directory.Exists(folder) ? folder : DefaultFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    FileName = dialog.FileName;
            }
        }

        private string GetError()
        {
            var name = FileName;
            // An empty name counts as invalid characters. The path check runs before
            // Path.GetFileName, which can throw on characters the first check catches.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || Path.GetFileName(name).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return InvalidCharactersText;
            // Patterns are the odd-indexed filter parts, split on ';' with the leading '*'
            // removed: "CSV (*.csv)|*.csv" gives ".csv". An empty filter gives no patterns and
            // skips the extension check.
            var extensions = FileFilter.Split('|').Where((part, i) => i % 2 == 1).SelectMany(p => p.Split(';')).Select(p => p.Trim().TrimStart('*')).ToArray();
            // A ".*" pattern, as from "*.*", accepts any extension.
            if (extensions.Length > 0 && !extensions.Contains(".*") && !extensions.Any(x => name.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                return InvalidExtensionText;
            if (FileMustExist && !File.Exists(name))
                return FileNotFoundText;
            return null;
        }

        private void ShowState()
        {
            var error = GetError();
            _file.ForeColor = error == null ? _textColor : _errorColor;
            // A null error removes the tooltip.
            _tip.SetToolTip(_file, error);
        }

        private static string SafeDirectory(string file)
        {
            try { return Path.GetDirectoryName(file); } catch (ArgumentException) { return null; }
        }
    }
}
