/*
 * Hosts one cluster project in a tabbed MDI child form and keeps the form's view, its
 * changed-state flag and its error display in step with that project. CreateProject or OpenProject
 * must run before the form loads, because Initialize stores the project that Load and every
 * handler dereference. Edits from the data-file box, the variable filter panes and the settings
 * control are pushed into the project; the bool each setter returns is ORed into _isDirty, and
 * _eventOccurred is raised. Two timers read that shared state: one shows the file name with a
 * change marker in the title, and one re-queries the project for errors only after an event.
 * Saving always goes through menuItemFileSave_Click, and clustering requires a saved project
 * first.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Application.Controls;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.OperationResult;
using System.Diagnostics.CodeAnalysis;
using System.Threading;


namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    [ExcludeFromCodeCoverage]
    public partial class ProjectForm: Form, IWinFormsMdiProjectForm, IUserInteraction
    {
        /// <summary>
        /// Resolves the application singleton on each access instead of caching it; it is used for
        /// help topics and shares its generic arguments with the license-manager lookup in
        /// btEstimate_Click.
        /// </summary>
        IWinFormsMdiApplication ApplicationInstance => MdiApplication<ClusterApplication, IClusterApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance;

        IClusterApplicationSettings AppSettings => MdiApplication<ClusterApplication, IClusterApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance.AppSettings;


        /// <summary>
        /// Null until Initialize runs; most handlers below dereference it without a check and so
        /// depend on CreateProject or OpenProject having been called first.
        /// </summary>
        IClusterProject _project;
        private bool _isDirty, _estimating;
        /// <summary>
        /// Starts true so that the first error-check tick queries the project even before any edit.
        /// </summary>
        private bool _eventOccurred = true;
        /// <summary>
        /// Held for the whole body of timerQueryError_Tick, so a check and its reset of
        /// _eventOccurred happen as one step.
        /// </summary>
        private object _queryLock = new object();

        #region  Constructor

        public ProjectForm()
        {
            InitializeComponent();
        }

        #endregion Constructor

        internal bool IsDirty => _isDirty;

        /// <summary>
        /// Saves without prompting, and only when there are unsaved changes; a failed save is shown
        /// in a message box rather than passed to the caller.
        /// </summary>
        internal void SaveProjectSilently()
        {
            if(_isDirty)
            {
                try
                {
                    // Passing this form as sender makes the save handler rethrow, which is what
                    // lets the catch below see the failure.
                    menuItemFileSave_Click(this, System.EventArgs.Empty);
                }
                catch(System.Exception exc)
                {
                    MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        #region IWinFormsMdiProjectForm
        public string ProjectFileName
        {
            get
            {
                return _project?.GetProjectFileName();
            }
        }

        /// <summary>
        /// The cast assumes a CsvProjectWizard; any other wizard type throws InvalidCastException.
        /// The project name is derived solely from the wizard's data file.
        /// </summary>
        public string GetProjectFileName(IWinFormsProjectWizard wizard)
        {
            return ClusterProjectInfo.CreateProjectFileName(((CsvProjectWizard)wizard).DataFile);
        }

        /// <summary>
        /// Returns Cancelled if the user declines to replace an existing project file, Failed with
        /// the exception text if creation throws, and a default OperationResult on success.
        /// </summary>
        public OperationResult CreateProject(IWinFormsProjectWizard wizard)
        {
            string dataFileName = ((CsvProjectWizard)wizard).DataFile;

            if(File.Exists(GetProjectFileName(wizard)))
            {
                if(MessageBox.Show("A project with this name already exists.  Would you like to replace it?", "Project already exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return new OperationResult(OperationResultStatus.Cancelled);
                }
            }

            try
            {
                // The new project is built from a single data file, using the culture from the
                // application settings.
                IClusterProject project = ClusterProject.Create(new string[] { dataFileName }, false, null, AppSettings.CurrentCulture);
                Initialize(project);
            }
            catch(System.Exception exc)
            {
                return new OperationResult(OperationResultStatus.Failed, "The project could not be created.  Please make sure your data file or other import files are valid.\n"
                    + exc.Message);
            }

            return new OperationResult();
        }

        public void OpenProject(string projectFileName)
        {
            IClusterProject project = ClusterProject.Open(projectFileName, this);
            Initialize(project);
        }

        /// <summary>
        /// Throws when given null. After it returns, the form listens for the project's dirty
        /// events, mirrors its current dirty state and schedules an error check on the next tick.
        /// </summary>
        private void Initialize(IClusterProject project)
        {
            _project = project ?? throw new System.Exception("The project form could not be initialized because the project is not valid.");

            // listen for dirty events from project
            (_project as ISupportDirtyEvents).DirtyChanged += Project_DirtyChanged;
            _isDirty = (_project as ISupportDirtyEvents).IsDirty;

            _eventOccurred = true;

            statusProject.DefaultMessage = "Ready";
        }
        #endregion IWinFormsMdiProjectForm

        #region IUserInteraction

        /// <summary>
        /// Falls back to this form as the owner when ownerWindow is null or not a window handle,
        /// and maps the portable options and icon to their MessageBox equivalents and back.
        /// </summary>
        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            IWin32Window w = (ownerWindow as IWin32Window) ?? this;
            return MessageBox.Show(w, message, caption, options.ToMessageBoxButtons(), icon.ToMessageBoxIcon()).ToInteractionResult();
        }

        /// <summary>
        /// Only the "build" dialog type is handled; for it, data must be a StringBuilder holding
        /// the report text. Every other type throws NotImplementedException.
        /// </summary>
        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            if (dialogType == "build")
            {
                IWin32Window w = ownerWindow as IWin32Window ?? this;

                BuildReportForm bf = new BuildReportForm();
                bf.HelpRequested += (s, h) => ApplicationInstance.ShowHelpTopic(null, null);
                bf.Initialize(((System.Text.StringBuilder)data).ToString(), (System.Drawing.Font)AppSettings.GetSetting("DataEditorFont"), icon);

                return bf.ShowDialog(w).ToInteractionResult();
            }

            throw new NotImplementedException();
        }

        public int Present(string message, string caption, params string[] choiceOptions)
        {
            return Present(this, message, caption, choiceOptions);
        }

        /// <summary>
        /// Shows the choices modally and returns whatever index ChoiceForm.Choice holds once the
        /// dialog closes.
        /// </summary>
        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            IWin32Window w = (ownerWindow as IWin32Window) ?? this;
            ChoiceForm choiceForm = new ChoiceForm()
            {
                Caption = caption,
                Description = message,
                Options = choiceOptions
            };
            choiceForm.ShowDialog(w);
            return choiceForm.Choice;
        }
        #endregion IUserInteraction

        #region Event Handlers
        private void ProjectForm_Load(object sender, System.EventArgs e)
        {
            if(DesignMode)
            {
                return;
            }

            // Filling the controls below raises change events, since setting the data-file text
            // fires TextChanged and calls SetDataFile, so the prior dirty state is saved here and
            // restored at the end; a freshly loaded project therefore does not appear changed.
            bool oldIsDirty = _isDirty;

            projectNotesView.Initialize(_project);

            textBoxDataFile.Text = _project.GetDataFile();

            int nVars = _project.GetNumVarFilters();

            // Builds one pane item per variable filter. GetIncludeVariable returns whether
            // variable i is included and writes its label through the ref argument; this loop is
            // repeated in menuUpdateVars_Click.
            DoublePaneSelectView.DoublePaneSelectItem[] dpsiArray = new DoublePaneSelectView.DoublePaneSelectItem[nVars];
            for(int i = 0; i < nVars; i++)
            {
                string label = string.Empty;
                bool selected = _project.GetIncludeVariable(i, ref label);
                dpsiArray[i].Label = label;
                dpsiArray[i].Selected = selected;
            }
            doublePaneSelectView.Items = dpsiArray;

            ctrlEstimationSettings.Initialize(_project);
            // Changes made in the settings control feed the same handler as the project's own
            // dirty events.
            ctrlEstimationSettings.DirtyChanged += new DirtyEventHandler(Project_DirtyChanged);

            _isDirty = oldIsDirty;
        }

        /// <summary>
        /// Yes saves and cancels the close only if the save throws; No closes and discards the
        /// changes; Cancel keeps the form open. A form with no unsaved changes still refuses to
        /// close while clustering is running.
        /// </summary>
        private void ProjectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(_isDirty)
            {
                DialogResult dr = MessageBox.Show(string.Format("The project '{0}' has changed.  Would you like to save your changes?", ProjectFileName), "Save Project", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if(dr == DialogResult.Yes)
                {
                    try
                    {
                        menuItemFileSave_Click(this, System.EventArgs.Empty);
                    }
                    catch(System.Exception exc)
                    {
                        MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        e.Cancel = true;
                    }
                }
                else if(dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if(_estimating)
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// Uses OR so that an event reporting false never clears a pending change: if a true event
        /// is followed by a false one, _isDirty stays true. Only the save paths reset it from the
        /// project.
        /// </summary>
        private void Project_DirtyChanged(object sender, DirtyEventArgs e)
        {
            _isDirty |= e.IsDirty;
            _eventOccurred = true;
        }

        /// <summary>
        /// Rewrites the title on every tick, appending " *" while changes are unsaved, so a project
        /// file named proj.ccea with unsaved edits shows as "proj.ccea *".
        /// </summary>
        private void timerUpdate_Tick(object sender, System.EventArgs e)
        {
            if(_project != null)
            {
                string projName = _project.GetProjectFileName();
                if(_isDirty)
                {
                    projName += " *";
                }
                Text = projName;
            }
        }

        private void menuItemFileClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void menuItemFileSave_Click(object sender, System.EventArgs e)
        {
            try
            {
               // A result with no value leaves the dirty and event flags as they were; otherwise
               // the form's dirty state is re-read from the project and an error check is
               // scheduled.
               if(_project.Save(null).HasValue)
                {
                    _isDirty = (_project as ISupportDirtyEvents).IsDirty;
                    _eventOccurred = true;
                }
            }
            catch(System.Exception exc)
            {
                // Internal callers pass this form as sender and handle the failure themselves.
                if(ReferenceEquals(sender, this))
                    throw;
                MessageBox.Show(exc.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void menuItemFileSaveAs_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = ClusterProjectInfo.FileFilter;
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = "ccea";
                saveFileDialog.InitialDirectory = _project.GetProjectPath();
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Title = "Save As";

                if(saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The form takes its dirty state directly from the bool that SaveAs returns,
                    // instead of re-reading it from the project as the Save path does.
                    _isDirty = _project.SaveAs(saveFileDialog.FileName);
                    _eventOccurred = true;
                }
            }
            catch(System.Exception exc)
            {
                MessageBox.Show(exc.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Opens the data tool modally on the project's current data file; nothing it does feeds
        /// back into the form's state.
        /// </summary>
        private void menuItemToolsFixData_Click(object sender, System.EventArgs e)
        {
            FixDataForm fixDataForm = new FixDataForm();
            fixDataForm.DataFile = _project.GetDataFile();
            fixDataForm.ShowDialog(this);
        }

        /// <summary>
        /// This is designed to periodically query the project to make sure there are no errors.
        /// </summary>	
        private void timerQueryError_Tick(object sender, System.EventArgs e)
        {
            // Runs every 2.5 seconds but does real work only when an edit, save or load has set
            // _eventOccurred, and the finally block clears that flag even if the query throws.
            lock(_queryLock)
            {
                try
                {
                    if(_eventOccurred && _project != null)
                    {
                        statusProject.SetMessage("Checking for errors, please wait...");

                        ErrorQueryList errorList = new ErrorQueryList(_project.QueryErrors());

                        // Only entries of type Error block clustering; warnings are still listed
                        // and counted in the status message but leave the Estimate button and the
                        // Compute menu item enabled.
                        bool hasErrors = errorList.Where(x => x.Type == ErrorQueryType.Error).Count() > 0;
                        projectEstimationView.SetErrorList(errorList);

                        if(errorList.Count > 0)
                        {
                            statusProject.SetMessage($"{errorList.Count} errors and/or warnings were found.");
                        }
                        else
                        {
                            statusProject.RestoreDefaultMessage();
                        }

                        projectEstimationView.EstimateButtonEnabled = !hasErrors;
                        menuItemAnalysisEstimate.Enabled = !hasErrors;
                    }
                }
                catch (Exception exc)
                {
                    // A failure during the query is itself shown as a single Error entry in the
                    // list, while the button and menu states remain as the last successful check
                    // left them.
                    string errMessage = "The following error occurred: \"" + exc.Message + "\". If this error continues, contact Brightline Analytics.";
                    ErrorQueryList errorList = new ErrorQueryList(new ErrorQueryInfo[] { new ErrorQueryInfo(ErrorQueryType.Error, errMessage) });
                    projectEstimationView.SetErrorList(errorList);
                }
                finally
                {
                    _eventOccurred = false;
                }
            }
        }

        /// <summary>
        /// Shared by the Home tab button and the Analysis menu. It refuses to start while a run is
        /// active, and when there are unsaved changes it requires a successful save before going
        /// on.
        /// </summary>
        private void btEstimate_Click(object sender, System.EventArgs e)
        {
            if(_estimating)
            {
                return;
            }

            if(_isDirty)
            {
                DialogResult dr = MessageBox.Show(string.Format("The project '{0}' has changed.  You must save your changes before continuing.  Would you like to save your changes and continue?", ProjectFileName), "Save Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(dr == DialogResult.Yes)
                {
                    try
                    {
                        // A failure while saving rethrows to this catch and stops the run before
                        // anything is disabled.
                        menuItemFileSave_Click(this, System.EventArgs.Empty);
                    }
                    catch(System.Exception exc)
                    {
                        MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Disables the tabs and marks the form as running so that edits and closing are
            // blocked until Estimate returns. The project is passed to Estimate by file name, not
            // as the in-memory object.
            Cursor = Cursors.WaitCursor;
            tabcontrolProject.Enabled = false;
            _estimating = true;
            statusProject.Focus();

            EstimationProgressForm estimationProgressForm = new EstimationProgressForm();
            estimationProgressForm.MdiParent = this.MdiParent;

            estimationProgressForm.Initialize(AppSettings.DataEditorFont);
            ClusterProject.Estimate(
                MdiApplication<ClusterApplication, IClusterApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance.LicenseManager,
                _project.GetProjectFileName(),
                AppSettings.ShowSortedDeviations,
                AppSettings.TabulateAllSolutions,
                estimationProgressForm,
                statusProject,
                this,
                AppSettings.CurrentCulture,
                AppSettings
                );

            // Restores the form once Estimate has returned.
            _estimating = false;
            tabcontrolProject.Enabled = true;
            this.Cursor = Cursors.Default;
        }


        private void menuItemAnalysisEstimate_Click(object sender, System.EventArgs e)
        {
            btEstimate_Click(sender, e);
        }

        /// <summary>
        /// SetDataFile returns whether the path changed, and that is ORed into the dirty flag. Both
        /// data buttons follow the extender's validity check for the text box.
        /// </summary>
        private void textBoxDataFile_TextChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetDataFile(textBoxDataFile.Text);
            _eventOccurred = true;
            btViewDataFile.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
            btDataStatistics.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
        }

        /// <summary>
        /// Picking a file only sets the text box, which routes the change through
        /// textBoxDataFile_TextChanged.
        /// </summary>
        private void btBrowseDataFile_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = ClusterProjectInfo.DataFileFilter;
            openFileDialog.InitialDirectory = _project.GetProjectPath();
            openFileDialog.RestoreDirectory = true;
            if(openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxDataFile.Text = openFileDialog.FileName;
            }
        }

        private void menuItemEditViewDataFile_Click(object sender, System.EventArgs e)
        {
            btViewDataFile_Click(sender, e);
        }

        /// <summary>
        /// Checks only that the file exists; the editor window is shown only when LoadFile returns
        /// true, and any exception it throws is reported in a message box.
        /// </summary>
        private void btViewDataFile_Click(object sender, System.EventArgs e)
        {
            if(File.Exists(textBoxDataFile.Text) == true)
            {
                try
                {
                    CsvEditor csvEditor = new CsvEditor();
                    csvEditor.MdiParent = this.MdiParent;
                    if(csvEditor.LoadFile(textBoxDataFile.Text, AppSettings.CurrentCulture, CancellationToken.None))
                    {
                        csvEditor.Show();
                    }
                }
                catch(System.Exception exc)
                {
                    MessageBox.Show(exc.Message, "CSV Viewer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        private void btDataStatistics_Click(object sender, System.EventArgs e)
        {
            if(File.Exists(textBoxDataFile.Text) == true)
            {
                // The tab control is disabled only while GetDataSummary runs; the report window is
                // then opened as a non-modal MDI child.
                Cursor = Cursors.WaitCursor;

                TextReportForm textReportForm = new TextReportForm();
                textReportForm.Title = string.Format("Summary of '{0}'", _project.GetDataFile());
                tabcontrolProject.Enabled = false;
                textReportForm.Text = _project.GetDataSummary(AppSettings.CurrentCulture);
                tabcontrolProject.Enabled = true;
                textReportForm.ReportFont = AppSettings.DataEditorFont;
                textReportForm.MdiParent = this.MdiParent;
                textReportForm.Show();

                statusProject.RestoreDefaultMessage();
                Cursor = Cursors.Default;
            }
            else
            {
                MessageBox.Show("The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found");
            }
        }

        /// <summary>
        /// The view passes the item index and its new state; the index is taken to match the filter
        /// index used by GetIncludeVariable.
        /// </summary>
        private void doublePaneSelectView_ItemSelected(int iItem, bool bSelected)
        {
            _isDirty |= _project.SetIncludeVariable(iItem, bSelected);
            _eventOccurred = true;
        }

        private void menuUpdateVars_Click(object sender, EventArgs e)
        {
            // Asks for confirmation only when filters already exist, because rebuilding replaces
            // them.
            if(_project.GetNumVarFilters() > 0)
            {
                // warn that it will erase existing setup
                if(MessageBox.Show("This will replace the existing variables.  Do you want to continue?", "Replace list?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }

            statusProject.SetMessage("Reading task information from data file, please wait...");

            Cursor = Cursors.WaitCursor;

            try
            {
                // If reading the data file throws, the catch leaves the pane list as it was, and
                // the cursor and status message are restored after the catch in both cases.
                _isDirty |= _project.BuildVarsFromDataFile(AppSettings.CurrentCulture);
                _eventOccurred = true;
                int nVars = _project.GetNumVarFilters();

                DoublePaneSelectView.DoublePaneSelectItem[] dpsiArray = new DoublePaneSelectView.DoublePaneSelectItem[nVars];
                for(int i = 0; i < nVars; i++)
                {
                    string label = string.Empty;
                    bool selected = _project.GetIncludeVariable(i, ref label);
                    dpsiArray[i].Label = label;
                    dpsiArray[i].Selected = selected;
                }
                doublePaneSelectView.Items = dpsiArray;
            }
            catch(System.Exception exc)
            {
                MessageBox.Show("The data file could not be read.  Please make sure your data file is valid.\n" + exc.Message, "Invalid data file", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            Cursor = Cursors.Default;
            statusProject.RestoreDefaultMessage();
        }
        #endregion Event Handlers

        /// <summary>
        /// Chooses the help topic from the active tab: on the Settings tab the current cluster
        /// method picks the topic, and any method other than KMeans or Ensemble falls back to the
        /// general tabs topic.
        /// </summary>
        private void FormProject_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string helpTopic = "HID_Tabs";
            TabPage selectedTab = tabcontrolProject.SelectedTab;
            if(selectedTab.Name == tabPageEstimationSettings.Name)
            {
                switch(ctrlEstimationSettings.ClusterMethod)
                {
                    case ClusterMethod.KMeans:
                        helpTopic = "HID_Settings_1"; break;
                    case ClusterMethod.Ensemble:
                        helpTopic = "HID_Settings_2"; break;
                }
            }
            ApplicationInstance.ShowHelpTopic(helpTopic, this);
        }
    }
}
