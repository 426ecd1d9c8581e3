/*
 * Hosts one latent class project in a window with six tabs, and contributes File, Edit, Analysis
 * and Tools items that merge into the MDI parent's menus. CreateProject or OpenProject must run
 * first, because they set _project through Initialize, and the Load handler and most menu actions
 * dereference it. The project's DirtyChanged event and the save and estimation paths set
 * _eventOccurred, which gates a slow timer that re-queries project errors and enables or disables
 * estimation. A fast timer keeps the title in step with the dirty flag. Estimation runs on a
 * worker thread, and the IUserInteraction methods marshal any questions it asks back onto this
 * window's thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Cbc;
using BRASATEC.Desktop.WinForms.Application.Controls;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.CbcLatentClass.Project;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.WinForms.LatentClass.App
{
    /// <summary>
    /// The window of one latent class project: estimation and notes, data files, attributes, task
    /// filter, estimation settings and the results of the last estimation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProjectForm : Form, IWinFormsMdiProjectForm, IUserInteraction
    {
        /// <summary>
        /// Each access goes through the application singleton, so settings are read fresh rather
        /// than cached per window.
        /// </summary>
        private static CbcLatentClassApplication App => CbcLatentClassApplication.Instance;
        private static ICbcLatentClassApplicationSettings AppSettings => App.AppSettings;

        /// <summary>
        /// The strip stays hidden because its items use MergeAction values: MatchOnly top-level
        /// items find the parent's item with the same text, and Insert items land at their
        /// MergeIndex inside that item's drop-down.
        /// </summary>
        private readonly MenuStrip _menu = new MenuStrip { Visible = false };
        /// <summary>
        /// Kept so the error check and the estimation run can enable or disable the menu item
        /// together with the estimation button.
        /// </summary>
        private readonly ToolStripMenuItem _menuEstimate;
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly StatusStripEx _status = new StatusStripEx { DefaultMessage = "Ready" };
        private readonly ProjectEstimationView _estimationView = new ProjectEstimationView
        {
            Dock = DockStyle.Top, Height = 260, EstimateButtonText = "Estimate Latent Classes Now...", EstimationGroupBoxHeaderText = "Estimation",
            EstimationHelperText = "The project is periodically checked for errors.  Any problems are displayed below.  If no problems are found, you may begin estimation."
        };
        private readonly ProjectNotesView _notesView = new ProjectNotesView { Dock = DockStyle.Fill };
        private readonly CBCDataFileView _dataView = new CBCDataFileView { Dock = DockStyle.Fill };
        private readonly DemographicFileView _demographicsView = new DemographicFileView
        {
            Dock = DockStyle.Fill,
            Text = "Demographic data files can be used for respondent filtering and weighting.  The file should be in CSV format, with respondent number in the first column.  A row of labels is allowed."
        };
        private readonly AttributeModelView _attributesView = new AttributeModelView { Dock = DockStyle.Fill };
        private readonly TaskFilterView _tasksView = new TaskFilterView { Dock = DockStyle.Fill };
        private readonly EstimationSettingsView _settingsView = new EstimationSettingsView { Dock = DockStyle.Fill };
        private readonly TextBox _results = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, BackColor = SystemColors.Window,
            Font = new Font(FontFamily.GenericMonospace, 9F), Text = "Estimate the project to see its results here."
        };
        /// <summary>
        /// The 100 ms timer only rewrites the title; the 2500 ms timer does the costlier error
        /// query, and only after _eventOccurred has been set.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timerUpdate = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
        private readonly System.Windows.Forms.Timer _timerQueryError = new System.Windows.Forms.Timer { Interval = 2500, Enabled = true };
        /// <summary>
        /// Held across each error query so that the flag check, the query and the flag reset happen
        /// as one step.
        /// </summary>
        private readonly object _queryLock = new object();
        private ILClassProject _project;
        /// <summary>
        /// _eventOccurred starts true so the first error tick queries the project even before
        /// anything changes.
        /// </summary>
        private bool _isDirty, _estimating, _eventOccurred = true;

        public ProjectForm()
        {
            Size = new Size(900, 640);
            // The separator and Save, Save As and Close take indexes 2 to 5 in the parent's File
            // menu, after whatever already sits at 0 and 1.
            var file = MatchOnly("&File");
            file.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripSeparator { MergeAction = MergeAction.Insert, MergeIndex = 2 },
                Insert("&Save", 3, (s, e) => Save(), Keys.Control | Keys.S),
                Insert("Save &As...", 4, (s, e) => SaveAs()),
                Insert("&Close", 5, (s, e) => Close())
            });
            var edit = MatchOnly("&Edit");
            edit.DropDownItems.AddRange(new ToolStripItem[]
            {
                Insert("&View Data File...", 0, (s, e) => ViewDataFile(_project.DataInfo.GetFileType() == DataFileTypes.DualCsv ? _project.DataInfo.GetRespondentFile() : _project.DataInfo.GetDataFile())),
                Insert("&Restore Default Settings...", 1, (s, e) => _settingsView.RestoreDefaultSettings(true))
            });
            var analysis = MatchOnly("&Analysis");
            // The menu item, the estimation button and the status link all call Estimate_Click,
            // whose _estimating guard ignores a second start.
            analysis.DropDownItems.Add(_menuEstimate = Insert("&Estimate", 0, Estimate_Click, Keys.Control | Keys.E));
            var tools = MatchOnly("&Tools");
            tools.DropDownItems.Add(Insert("&Create VAL File", 0, (s, e) => _project.CreateVALFile(_status, this)));
            _menu.Items.AddRange(new ToolStripItem[] { file, edit, analysis, tools });

            // Respondent data fills the tab, and demographics takes a 130-pixel strip along its
            // bottom.
            var data = Group("Respondent Data", _dataView, DockStyle.Fill);
            var demographics = Group("Demographic Data", _demographicsView, DockStyle.Bottom);
            demographics.Height = 130;
            _tabs.TabPages.Add(Tab("tabHome", "Home", _notesView, _estimationView));
            _tabs.TabPages.Add(Tab("tabData", "Data Files", data, demographics));
            _tabs.TabPages.Add(Tab("tabAttributes", "Attribute Information", _attributesView));
            _tabs.TabPages.Add(Tab("tabTaskFilter", "Choice Task Filter", _tasksView));
            _tabs.TabPages.Add(Tab("tabSettings", "Settings", _settingsView));
            // The page names matter: the help handler passes the selected page's Name as the
            // topic, and a finished estimation selects "tabResults" by name.
            _tabs.TabPages.Add(Tab("tabResults", "Results", _results));
            // The Fill control is added before the status strip and menu. WinForms docks
            // later-added controls first, so those bars claim their edges before the tabs fill the
            // rest.
            Controls.Add(_tabs);
            Controls.Add(_status);
            Controls.Add(_menu);
            MainMenuStrip = _menu;

            _estimationView.EstimationButtonClicked += Estimate_Click;
            _status.LinkClicked += (s, e) => Estimate_Click(s, e);
            _timerUpdate.Tick += TimerUpdate_Tick;
            _timerQueryError.Tick += TimerQueryError_Tick;
            Load += ProjectForm_Load;
            FormClosing += ProjectForm_FormClosing;
            // The topic is the selected page's Name, e.g. "tabSettings", or null when no page is
            // selected.
            HelpRequested += (s, h) => App.ShowHelpTopic(_tabs.SelectedTab?.Name, this);
        }

        /// <summary>The timers stop with the window, so no tick reaches a closed form.</summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose passes true. The timers are managed objects, so they are
            // released only on that path.
            if (disposing)
            {
                _timerUpdate.Dispose();
                _timerQueryError.Dispose();
            }
            base.Dispose(disposing);
        }

        private static ToolStripMenuItem MatchOnly(string text) => new ToolStripMenuItem(text) { MergeAction = MergeAction.MatchOnly };

        /// <summary>
        /// MergeIndex sets the item's position inside the parent's matching drop-down; Keys.None
        /// means no shortcut.
        /// </summary>
        private static ToolStripMenuItem Insert(string text, int index, EventHandler click, Keys keys = Keys.None)
        {
            return new ToolStripMenuItem(text, null, click) { MergeAction = MergeAction.Insert, MergeIndex = index, ShortcutKeys = keys };
        }

        private static GroupBox Group(string text, Control content, DockStyle dock)
        {
            var group = new GroupBox { Text = text, Dock = dock };
            group.Controls.Add(content);
            return group;
        }

        private static TabPage Tab(string name, string text, params Control[] controls)
        {
            var page = new TabPage(text) { Name = name, Padding = new Padding(6) };
            page.Controls.AddRange(controls);
            return page;
        }

        internal bool IsDirty => _isDirty;

        /// <summary>
        /// Saves without any prompt and only when there are unsaved changes; Save itself reports
        /// any failure in a message box.
        /// </summary>
        internal void SaveProjectSilently()
        {
            if (_isDirty)
                Save();
        }

        #region IWinFormsMdiProjectForm
        /// <summary>
        /// Null until CreateProject or OpenProject has set the project.
        /// </summary>
        public string ProjectFileName => _project?.GetProjectFileName();

        /// <summary>
        /// The wizard must be a CbcProjectWizard; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public string GetProjectFileName(IWinFormsProjectWizard wizard) => LClassProject.CreateProjectFileName(((CbcProjectWizard)wizard).DataFile);

        public OperationResult CreateProject(IWinFormsProjectWizard wizard)
        {
            var cbcWizard = (CbcProjectWizard)wizard;
            // The user is asked only when the target file exists. Answering No returns Canceled
            // before anything is created; Yes goes on.
            if (File.Exists(GetProjectFileName(wizard)) && MessageBox.Show("A project with this name already exists.  Would you like to replace it?", "Project already exists",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return new OperationResult(OperationResultStatus.Canceled);
            }
            try
            {
                // Exceptions from creating the project or from Initialize become an Error result
                // carrying the exception message, instead of propagating.
                Initialize(LClassProject.CreateProject(cbcWizard.DataType, cbcWizard.DataFile, cbcWizard.ResponseFile, cbcWizard.NoneOption, cbcWizard.ResponseType, AppSettings, App.EventAggregator));
            }
            catch (Exception ex)
            {
                return new OperationResult(OperationResultStatus.Error, "The project could not be created.  Please make sure your data file is valid.\n" + ex.Message);
            }
            return new OperationResult();
        }

        public void OpenProject(string projectFileName)
        {
            // Unlike CreateProject, this has no try block, so an open failure reaches the caller.
            // This form is passed as the project's IUserInteraction.
            Initialize(LClassProject.OpenProject(projectFileName, this, AppSettings, App.EventAggregator));
        }

        private void Initialize(ILClassProject project)
        {
            // The dirty flag is copied from the project, and _eventOccurred forces an error query
            // on the next slow tick.
            _project = project ?? throw new Exception("The project form could not be initialized because the project is not valid.");
            _project.DirtyChanged += Project_DirtyChanged;
            _isDirty = _project.IsDirty;
            _eventOccurred = true;
        }
        #endregion

        #region IUserInteraction
        /// <summary>The estimation asks from a worker thread, so each question is put to the user on the window's thread.</summary>
        private T OnUiThread<T>(Func<T> ask) => InvokeRequired ? (T)Invoke(ask) : ask();

        /// <summary>
        /// When ownerWindow is not an IWin32Window, this form owns the message box.
        /// </summary>
        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null) =>
            OnUiThread(() => MessageBox.Show(ownerWindow as IWin32Window ?? this, message, caption, options.ToMessageBoxButtons(), icon.ToMessageBoxIcon()).ToInteractionResult());

        /// <summary>The "build" dialog shows a build report (ReportGridData); it is the only dialog this window knows.</summary>
        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Any other dialog type throws before anything is shown.
            if (dialogType != "build")
                throw new NotSupportedException($"The dialog '{dialogType}' is not known.");
            return OnUiThread(() =>
            {
                using (var form = new BuildReportForm())
                {
                    form.HelpRequested += (s, h) => App.ShowHelpTopic(null, null);
                    // data must be a ReportGridData, or the cast throws. The font is null when the
                    // "DataEditorFont" setting is not a Font.
                    form.Initialize(((ReportGridData)data).ToString(), AppSettings.GetSetting("DataEditorFont") as Font, icon);
                    return form.ShowDialog(ownerWindow as IWin32Window ?? this).ToInteractionResult();
                }
            });
        }

        /// <summary>
        /// This window owns the choice dialog.
        /// </summary>
        public int Present(string message, string caption, params string[] choiceOptions) => Present(this, message, caption, choiceOptions);

        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions) => OnUiThread(() =>
        {
            using (var form = new ChoiceForm { Caption = caption, Description = message, Options = choiceOptions })
            {
                // The ShowDialog result is ignored; form.Choice is returned however the dialog was
                // closed.
                form.ShowDialog(ownerWindow as IWin32Window ?? this);
                return form.Choice;
            }
        });
        #endregion

        #region Event handlers
        private void ProjectForm_Load(object sender, EventArgs e)
        {
            // Filling the views raises change events; a freshly opened project stays clean.
            var dirty = _isDirty;
            // UIInitialize(true) here and UIInitialize(false) at the end bracket the setup of
            // every view.
            _project.UIInitialize(true);
            _notesView.Initialize(_project);

            var buildAttributes = new ToolStripMenuItem("Build attribute information from data file...");
            // The question is asked only when attributes already exist. Answering No keeps them,
            // and Busy turns a failed build into a message box.
            buildAttributes.Click += (s, a) => Busy("Reading attribute information from data file, please wait...", () =>
            {
                if (_project.AttributeInfo.Count > 0 && MessageBox.Show("There are attributes currently defined in the project.  This will replace existing attributes, levels, and remove all interactions.  Do you want to continue?",
                        "Replace list?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                _project.BuildAttributesFromDataFile();
                _attributesView.RefreshDisplay(_project.AttributeInfo);
            });
            // The build item is handed to the attribute view as an extra tool item.
            _attributesView.Initialize(_project.AttributeInfo, LClassProject.AvailableAttributeCodings, new ToolStripItem[] { buildAttributes }, null, _project.EventAggregator);

            _dataView.Initialize(_project.DataInfo);
            _dataView.EditDataFile += ViewDataFile;
            _dataView.EditResponseFile += ViewDataFile;
            // The summary opens as a non-modal MDI child and cannot be cancelled, because it runs
            // with CancellationToken.None.
            _dataView.SummaryDataFile += file => Busy("Summarizing data file, please wait...", () => new TextReportForm
            {
                Title = $"Summary of '{file}'",
                Text = _project.DataInfo.GetSummary(CancellationToken.None),
                ReportFont = AppSettings.DataEditorFont,
                MdiParent = MdiParent
            }.Show());
            _dataView.ExtractDemographics += ExtractDemographics;
            // The adapter presents the project's demographic data as file information, relative to
            // the project's folder.
            _demographicsView.Initialize(new DemographicDataToFileInfoAdapter(_project.DemographicData), _project.GetProjectPath());
            _demographicsView.EditDemographicFile += ViewDataFile;

            // The view gets RebuildTaskList for rebuilds and a callback that marks the project
            // dirty for its own edits.
            _tasksView.Initialize(_project.TaskListInfo, RebuildTaskList, () => _project.SetDirty());

            _settingsView.Initialize(_project);
            _settingsView.SolutionsHelpRequested += (s, h) => App.ShowHelpTopic("Solutions", this);
            _settingsView.DataHelpRequested += (s, h) => App.ShowHelpTopic("DataSettings", this);
            _settingsView.ConstraintsHelpRequested += (s, h) => App.ShowHelpTopic("Constraints", this);
            _settingsView.RespondentFiltersHelpRequested += (s, h) => App.ShowHelpTopic("RespondentFilters", this);
            _settingsView.RespondentWeightsHelpRequested += (s, h) => App.ShowHelpTopic("RespondentWeights", this);
            _settingsView.OtherHelpRequested += (s, h) => App.ShowHelpTopic("OtherSettings", this);

            _project.UIInitialize(false);
            // Restores the flag captured before setup, overriding whatever DirtyChanged set while
            // the views were being filled.
            _isDirty = dirty;
        }

        private void ProjectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused silently while an estimation runs.
            if (_estimating)
            {
                e.Cancel = true;
                return;
            }
            // A project with no unsaved changes closes without a prompt.
            if (!_isDirty)
                return;
            switch (MessageBox.Show($"The project '{ProjectFileName}' has changed.  Would you like to save your changes?", "Save Project", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // Yes closes only if Save succeeds. No falls through and closes, discarding
                    // the changes.
                    e.Cancel = !Save();
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        private void Project_DirtyChanged(object sender, DirtyEventArgs e)
        {
            // The OR means an event with IsDirty false never clears the flag; only Initialize,
            // Load, Save and SaveAs set it back.
            _isDirty |= e.IsDirty;
            _eventOccurred = true;
        }

        private void TimerUpdate_Tick(object sender, EventArgs e)
        {
            // For example, a dirty project whose file name is "study.lclass" is titled
            // "study.lclass *".
            if (_project != null)
                Text = _project.GetProjectFileName() + (_isDirty ? " *" : string.Empty);
        }

        /// <summary>Re-checks the project for errors after each change; errors keep estimation off.</summary>
        private void TimerQueryError_Tick(object sender, EventArgs e)
        {
            lock (_queryLock)
            {
                // The query is skipped when nothing changed since the last one, when there is no
                // project, or while an estimation runs.
                if (!_eventOccurred || _project == null || _estimating)
                    return;
                try
                {
                    var results = new ErrorQueryResultList(_project.QueryErrors());
                    // Warnings count in the message, but only Error entries disable estimation.
                    // With 2 warnings and 0 errors, the status reads "2 errors and/or warnings
                    // were found." and Estimate stays enabled.
                    bool errors = results.Any(x => x.Type == ErrorQueryResultType.Error);
                    _estimationView.SetErrorList(results);
                    if (results.Count > 0)
                        _status.SetMessage($"{results.Count} errors and/or warnings were found.");
                    else
                        _status.RestoreDefaultMessage();
                    _estimationView.EstimateButtonEnabled = !errors;
                    _menuEstimate.Enabled = !errors;
                }
                catch (Exception exc)
                {
                    // On a failed query the list shows one error entry, while the button and menu
                    // keep the state the previous query left.
                    _estimationView.SetErrorList(new ErrorQueryResultList { new ErrorQueryResult(ErrorQueryResultType.Error, $"The following error occurred: \"{exc.Message}\". If this error continues, contact Valletec Software.") });
                }
                finally
                {
                    // The flag is cleared even after a failure, so a failing query is not retried
                    // until the next change.
                    _eventOccurred = false;
                }
            }
        }

        private bool Save()
        {
            try
            {
                // A non-null result refreshes the dirty flag from the project and forces a
                // recheck. Either way, a save that does not throw counts as success.
                if (_project.Save(null) != null)
                {
                    _isDirty = _project.IsDirty;
                    _eventOccurred = true;
                }
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        private void SaveAs()
        {
            // The trailing '|' is trimmed because it would leave an unpaired filter part, which
            // SaveFileDialog rejects.
            using (var dialog = new SaveFileDialog { Filter = LClassProject.ProjectFilter.TrimEnd('|'), AddExtension = true, DefaultExt = "lclass", InitialDirectory = _project.GetProjectPath(), RestoreDirectory = true, Title = "Save As" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // The dirty flag becomes SaveAs's return value. Cancelling the dialog leaves
                    // everything unchanged.
                    _isDirty = _project.SaveAs(dialog.FileName);
                    _eventOccurred = true;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Estimates on a worker thread; the status bar shows the progress and its Cancel link
        /// stops the run. The results go to the Results tab.
        /// </summary>
        private async void Estimate_Click(object sender, EventArgs e)
        {
            // Guards against re-entry from the button, the menu or the status link while a run is
            // active, and against a missing project.
            if (_estimating || _project == null)
                return;
            if (_isDirty)
            {
                // Estimation needs a saved project. Answering No, or a failed save, aborts before
                // anything is disabled.
                if (MessageBox.Show($"The project '{ProjectFileName}' has changed.  You must save your changes before continuing.  Would you like to save your changes and continue?",
                        "Save Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No || !Save())
                    return;
            }
            _estimating = true;
            _estimationView.EstimateButtonEnabled = _menuEstimate.Enabled = false;
            // Disabling every tab page blocks edits during the run, and the error timer skips its
            // query while _estimating is set.
            foreach (Control page in _tabs.TabPages)
                page.Enabled = false;
            Cursor = Cursors.AppStarting;
            var cancellation = new CancellationTokenSource();
            // Progress<T> is created on the window's thread, so its callback runs there. A Value
            // of 0.37 shows as position 37, and each report also polls the status bar's cancel
            // link.
            var progress = new Progress<ProgressUpdate>(p =>
            {
                _status.SetPosition((int)(100 * p.Value), p.Status);
                if (_status.CheckForCancel())
                    cancellation.Cancel();
            });
            // The range 0 to 100 with step 1 matches the percentage computed in the progress
            // callback.
            _status.SetParameters(0, 100, 1);
            _status.EnableCancel(true);
            _status.Begin();
            try
            {
                // Task.Run keeps the window responsive. Questions from the estimation come back
                // through this form's Present methods, whose Invoke blocks the worker until the
                // user answers.
                var result = await Task.Run(() => ProjectEstimation.EstimateProjectAsync(App.LicenseManager, _project, this, AppSettings, progress, cancellation.Token));
                switch (result.Status)
                {
                    case OperationResultStatus.Success:
                        // All "\r\n" pairs become "\n" first and every "\n" then becomes "\r\n",
                        // so mixed line endings end up as single CRLFs that the TextBox breaks
                        // lines on.
                        _results.Text = (result.BuildReport + "\n" + result.Model.Report).Replace("\r\n", "\n").Replace("\n", "\r\n");
                        _tabs.SelectedTab = _tabs.TabPages["tabResults"];
                        break;
                    case OperationResultStatus.Cancelled:
                        MessageBox.Show(this, "The estimation was cancelled.", "Estimation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    // Error and any other non-success, non-cancel status show the result message.
                    default:
                        MessageBox.Show(this, result.Message, "Estimation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                }
            }
            finally
            {
                // Runs whatever the outcome: it re-enables the pages and sets _eventOccurred so
                // the error check runs again. The estimation button and menu are left for that
                // check to re-enable.
                _status.End();
                _estimating = false;
                foreach (Control page in _tabs.TabPages)
                    page.Enabled = true;
                Cursor = Cursors.Default;
                _eventOccurred = true;
            }
        }

        /// <summary>
        /// Shows the message and wait cursor for a synchronous action. Any exception appears in a
        /// box captioned with the window title, and the cursor and status are restored afterwards.
        /// </summary>
        private void Busy(string message, Action action)
        {
            try
            {
                _status.SetMessage(message);
                Cursor = Cursors.WaitCursor;
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                Cursor = Cursors.Default;
                _status.RestoreDefaultMessage();
            }
        }

        private void RebuildTaskList()
        {
            // The question comes before Busy, so the wait cursor is not shown while the user
            // decides.
            if (_project.TaskListInfo.Count > 0 && MessageBox.Show("There are tasks currently in the list.  This will replace the existing tasks, task labels and other settings.  Do you want to continue?",
                    "Replace list?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            Busy("Reading task information from data file, please wait...", () =>
            {
                var file = _project.DataInfo.GetDataFile();
                // The list is cleared before the builder runs, so a builder that throws leaves it
                // empty, and the project is then not marked dirty.
                _project.TaskListInfo.Clear();
                // CHO and single CSV have their own builders; every other file type is read as
                // dual CSV.
                switch (_project.DataInfo.GetFileType())
                {
                    case DataFileTypes.CHO:
                        _project.TaskListInfo.AddRange(BuildChoiceTaskList.BuildTaskListFromLegacyChoice(file));
                        break;
                    case DataFileTypes.CSV:
                        _project.TaskListInfo.AddRange(BuildChoiceTaskList.BuildTaskListFromSingleCsv(file, AppSettings.CurrentCulture));
                        break;
                    default:
                        _project.TaskListInfo.AddRange(BuildChoiceTaskList.BuildTaskListFromDualCsv(file, AppSettings.CurrentCulture));
                        break;
                }
                _project.SetDirty();
                _tasksView.RefreshList();
            });
        }

        private void ViewDataFile(string file)
        {
            // A missing file is reported at once, without the busy status.
            if (!File.Exists(file))
            {
                MessageBox.Show(this, "The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Busy("Loading data file, please wait...", () =>
            {
                // The extension check ignores case, so ".CSV" opens the CSV editor while ".cho",
                // other extensions and no extension open the text editor.
                if (!string.Equals(Path.GetExtension(file), ".csv", StringComparison.OrdinalIgnoreCase))
                {
                    new TextFileEditor { DataFile = file, DataFont = AppSettings.DataEditorFont, MdiParent = MdiParent }.Show();
                    return;
                }
                var editor = new CsvEditor();
                // The editor is shown only when LoadFile returns true; otherwise it is never
                // shown.
                if (editor.LoadFile(file, AppSettings.CurrentCulture, CancellationToken.None))
                {
                    editor.MdiParent = MdiParent;
                    editor.Show();
                }
            });
        }

        private void ExtractDemographics(string file)
        {
            // The suggested name drops the project's extension, e.g. "study.lclass" becomes
            // "study_demographics.csv". When no project name is set, it is just
            // "_demographics.csv".
            using (var dialog = new SaveFileDialog { Title = "Select file for demographic data", Filter = "Comma-separated values (*.csv)|*.csv", FileName = Path.ChangeExtension(ProjectFileName, null) + "_demographics.csv", OverwritePrompt = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                Busy("Extracting demographic data, please wait...", () =>
                {
                    string error = string.Empty;
                    // A false return means extraction failed, and the message filled into error is
                    // shown.
                    if (!ChoDemographicExtractor.Extract(file, dialog.FileName, AppSettings.CurrentCulture, CancellationToken.None, ref error))
                        MessageBox.Show(this, error, "Problem extracting demographics");
                });
            }
        }
        #endregion
    }
}
