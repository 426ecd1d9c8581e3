/*
 * Lets the user list project files and runs a supplied estimation on each in turn on a thread-pool
 * thread, showing each project's result in the list and progress on the status bar. The Initialize
 * overloads adapt two delegate shapes to one that takes file, status, progress and token. Run
 * disables editing, turns Close into Cancel and awaits RunBatch. The CancellationTokenSource field
 * doubles as the running flag that Close and OnClosing check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Runs the program's estimation on several project files, one after the other on a worker thread,
    /// and lists each project's result.</summary>
    public class BatchEstimationForm : Form
    {
        private readonly ListView _projects = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly StatusStripEx _status = new StatusStripEx { DefaultMessage = "Add the projects to estimate, then click Run." };
        private readonly Button _add = new Button { Text = "Add...", Width = 80 }, _remove = new Button { Text = "Remove", Width = 80 };
        private readonly Button _run = new Button { Text = "Run", Width = 80 }, _close = new Button { Text = "Close", Width = 80 };
        /// <summary>
        /// The single shape each Initialize overload is adapted to. Each adapter passes on only the
        /// arguments its own delegate takes.
        /// </summary>
        private Func<string, IStatus, IProgress<ProgressUpdate>, CancellationToken, bool> _estimate;
        private string _filter, _folder;
        /// <summary>
        /// Non-null exactly while a batch runs. During that time Close cancels instead of closing,
        /// and OnClosing refuses to close.
        /// </summary>
        private CancellationTokenSource _cancel;

        public BatchEstimationForm()
        {
            Text = "Batch Estimation";
            Size = new System.Drawing.Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            _projects.Columns.Add("Project", 440);
            _projects.Columns.Add("Result", 160);
            Controls.Add(_projects);
            Controls.Add(FormLayout.ButtonRow(_add, _remove, _run, _close));
            Controls.Add(_status);
            _add.Click += (s, e) => BrowseProjects();
            _remove.Click += (s, e) => { foreach (ListViewItem item in _projects.SelectedItems) _projects.Items.Remove(item); };
            _run.Click += (s, e) => Run();
            _close.Click += (s, e) => { if (_cancel != null) _cancel.Cancel(); else Close(); };
        }

        public void Initialize(string projectFilter, string defaultFolder, Func<string, IStatus, bool> estimate) =>
            Initialize(projectFilter, defaultFolder, estimate, -1);

        /// <param name="maxProjects">-1 (every caller's value: no limit).</param>
        public void Initialize(string projectFilter, string defaultFolder, Func<string, IStatus, bool> estimate, int maxProjects) =>
            Setup(projectFilter, defaultFolder, (file, status, progress, token) => estimate(file, status));

        /// <summary>
        /// Progress reaches the status bar through StatusProgress, and the token lets Cancel reach
        /// a running project.
        /// </summary>
        public void Initialize(string projectFilter, string defaultFolder, Func<string, IProgress<ProgressUpdate>, CancellationToken, bool> estimate, int maxProjects) =>
            Setup(projectFilter, defaultFolder, (file, status, progress, token) => estimate(file, progress, token));

        private void Setup(string filter, string folder, Func<string, IStatus, IProgress<ProgressUpdate>, CancellationToken, bool> estimate)
        {
            // Trailing pipes are trimmed. For example, "Projects|*.prj|" becomes "Projects|*.prj".
            _filter = filter?.TrimEnd('|');
            _folder = folder;
            _estimate = estimate;
        }

        /// <summary>The projects of the batch, in run order.</summary>
        public string[] ProjectFiles => _projects.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        /// <summary>The result shown for each project.</summary>
        public string[] Results => _projects.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();

        /// <summary>Adds projects not yet in the batch.</summary>
        public void AddProjects(IEnumerable<string> files)
        {
            // ProjectFiles is rebuilt for each candidate as the lazy Where runs, so a file
            // repeated within the same call is skipped too. Matching is by exact string.
            foreach (var file in files.Where(f => !ProjectFiles.Contains(f)))
                _projects.Items.Add(new ListViewItem(new[] { file, string.Empty }));
        }

        private void BrowseProjects()
        {
            using (var dialog = new OpenFileDialog { Filter = _filter, InitialDirectory = _folder, Multiselect = true, Title = "Add Projects" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddProjects(dialog.FileNames);
        }

        private async void Run()
        {
            _cancel = new CancellationTokenSource();
            _add.Enabled = _remove.Enabled = _run.Enabled = false;
            _close.Text = "Cancel";
            // The batch runs off the UI thread so the form stays responsive; ShowResult marshals
            // its list updates back.
            await Task.Run(() => RunBatch(_cancel.Token));
            _cancel = null;
            _add.Enabled = _remove.Enabled = _run.Enabled = true;
            _close.Text = "Close";
        }

        /// <summary>Runs the estimation on each project in turn on the calling thread and shows each result;
        /// returns whether each succeeded. A project that throws fails; the batch goes on.</summary>
        public bool[] RunBatch(CancellationToken token)
        {
            // The list is read once, and Add and Remove are disabled meanwhile, so the indices
            // that ShowResult uses stay valid for the whole run.
            var files = ProjectFiles;
            var succeeded = new bool[files.Length];
            var progress = new StatusProgress(_status);
            for (int i = 0; i < files.Length; i++)
            {
                string result;
                // Once cancelled, each remaining project is marked Cancelled without running. The
                // current project stops early only if the estimate watches the token.
                if (token.IsCancellationRequested)
                    result = "Cancelled";
                else
                {
                    ShowResult(i, "Running...");
                    _status.SetParameters(0, 100, 1);
                    _status.Begin();
                    _status.SetMessage($"Estimating '{Path.GetFileName(files[i])}'...");
                    try
                    {
                        succeeded[i] = _estimate(files[i], _status, progress, token);
                        result = succeeded[i] ? "Succeeded" : "Failed";
                    }
                    catch (Exception e)
                    {
                        // An exception counts as a failure and its message goes into the result.
                        // The loop goes on with the next project.
                        result = "Failed: " + e.Message;
                    }
                    _status.End();
                }
                ShowResult(i, result);
            }
            // For example, with 3 files and the second failing, this reads "2 of 3 projects
            // succeeded."
            _status.SetMessage($"{succeeded.Count(s => s)} of {files.Length} projects succeeded.");
            return succeeded;
        }

        private void ShowResult(int index, string text)
        {
            Action show = () => _projects.Items[index].SubItems[1].Text = text;
            // RunBatch may run on the worker thread, through Run, or be called directly on the UI
            // thread, so Invoke is used only when needed.
            if (InvokeRequired)
                Invoke(show);
            else
                show();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Keeps any cancel set by base handlers and also refuses to close while a batch runs.
            e.Cancel = e.Cancel || _cancel != null;
        }

        /// <summary>Shows reported progress on the status bar.</summary>
        private class StatusProgress : IProgress<ProgressUpdate>
        {
            private readonly IStatus _status;

            public StatusProgress(IStatus status) { _status = status; }

            /// <summary>
            /// Clamps the fraction to 0..1 and scales it to a percent. For example, 0.456 gives 46,
            /// 1.3 gives 100 and -0.2 gives 0.
            /// </summary>
            public void Report(ProgressUpdate value) => _status.SetPosition((int)Math.Round(Math.Max(0, Math.Min(1, value.Value)) * 100), value.Status);
        }
    }
}
