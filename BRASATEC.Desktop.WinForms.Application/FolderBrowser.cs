/*
 * A text box holding a folder path, with a Browse button that opens a folder dialog. The dialog
 * starts at the typed folder when it exists, and a confirmed choice replaces the text.
 */
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A folder path box with a browse button.</summary>
    public class FolderBrowser : UserControl
    {
        private readonly TextBox _folder = new TextBox { Dock = DockStyle.Fill };
        private readonly Button _browse = new Button { Text = "Browse...", Dock = DockStyle.Right, Width = 80 };

        public FolderBrowser()
        {
            Height = 24;
            // The Fill box is added before the Right-docked button so the button keeps its width
            // at the right edge.
            Controls.Add(_folder);
            Controls.Add(_browse);
            _browse.Click += (s, e) => Browse();
        }

        /// <summary>
        /// Null is stored as empty.
        /// </summary>
        public string Folder { get => _folder.Text; set => _folder.Text = value ?? string.Empty; }

        public string BrowseButtonText { get => _browse.Text; set => _browse.Text = value; }

        public string BrowseDialogTitle { get; set; } = string.Empty;

        /// <summary>The folder the dialog starts in when the box holds no existing folder.</summary>
        public string DefaultFolder { get; set; } = string.Empty;

        private void Browse()
        {
            using (var dialog = new FolderBrowserDialog { Description = BrowseDialogTitle })
            {
                dialog.SelectedPath = Directory.Exists(Folder) ? Folder : DefaultFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Folder = dialog.SelectedPath;
            }
        }
    }
}
