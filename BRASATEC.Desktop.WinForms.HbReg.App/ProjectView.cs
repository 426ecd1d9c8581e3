/*
 * Presents one HB-Reg project as a tabbed view whose File and Edit menu items merge into the
 * parent form's main menu while a project is loaded. CreateProject and OpenProject first close any
 * current project, store the status sink, then call InitializeProject, which wires the child views
 * through ConnectUI; Close saves and then tears the view down through DisconnectUI. A flag set by
 * file watchers, dirty changes and saves drives a timer-started background worker that re-queries
 * project errors and pushes them to the checklist and the status. Estimation requests are sized
 * and queued on a worker pool, and stored utility runs can be rendered as HTML reports.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using BRASATEC.Analysis.HbReg.Engine;

using BRASATEC.Analysis.Build.HbReg;

using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;

using BRASATEC.Desktop.WinForms.HbReg.App;

using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.WinForms.HbReg.Project;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Legacy.Demographics;

using BRASATEC.Files.Archive;
using BRASATEC.Diagnostics.Core;

using System.Threading;


using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;

using BRASATEC.Shared.SpecializedThreadPool;
using BRASATEC.Desktop.WinForms.HbReg.Utilities;
using BRASATEC.Desktop.WinForms.HbReg.Data;
using BRASATEC.Desktop.WinForms.Data.Core;

using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using AttributeCodingMethod = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>
	/// Holds at most one project at a time in _project, which is null before the first create or
	/// open and after Close. Most handlers read it without a null check. While it is null the view
	/// is disabled and the menu is not merged.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ProjectView : SdiProjectView
	{
		#region Variables
		/// <summary>
		/// The loaded project, or null when none is open. It is replaced only through
		/// InitializeProject and cleared by Close.
		/// </summary>
		private IHBRegProject _project = null;

		/// <summary>
		/// Tells the background error check that something changed since the last query. It starts
		/// true so the first check runs. File-watch callbacks, dirty changes, saves and project
		/// loads set it. Only a successful query in ErrorCheck_DoWork resets it to false.
		/// </summary>
		private bool _eventOccurred = true;
		/// <summary>
		/// Watches the data file and the demographics file and raises _eventOccurred when either
		/// one changes or is deleted. DisconnectUI drops every watch.
		/// </summary>
		private readonly FileStatusMonitor _monitorProjectFiles = new FileStatusMonitor(WatchInterval);
		/// <summary>
		/// Runs queued estimation jobs off the UI thread. Each job is queued with an estimated byte
		/// cost, and the pool is disposed together with the view.
		/// </summary>
		private readonly SpecializedThreadPool _threadPool = new SpecializedThreadPool();

		/// <summary>
		/// Status sink passed to CreateProject or OpenProject. It must be set before
		/// InitializeProject runs, because ConnectUI, DisconnectUI and the error worker write
		/// messages through it.
		/// </summary>
		private IAdvancedStatus _status = null;
		/// <summary>
		/// Read on each idle cycle, together with the number of estimating runs, to decide whether
		/// the variables view is enabled.
		/// </summary>
		private bool _isCountsRunning = false;
		#endregion

		#region Properties

		private IWinFormsSdiApplication ApplicationInstance
		{
			get { return HbRegApplication.Instance; }
		}

		private IHbRegApplicationSettings AppSettings
		{
			get { return HbRegApplication.Instance.AppSettings; }
		}

		/// <summary>
		/// False when no project is loaded, so callers need no null check.
		/// </summary>
		internal bool IsDirty { get { return _project?.IsDirty ?? false;  } }

		/// <summary>
		/// Saves through the same handler as the File &gt; Save menu item. It does nothing when the
		/// project is not dirty or when no project is loaded.
		/// </summary>
		internal void SaveProjectSilently()
		{
			if (IsDirty)
			{
				try
				{
					FileSave_Click(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Null when no project is loaded.
		/// </summary>
		public override string ProjectFileName
		{
			get { return _project?.GetProjectFileName(); }
		}

		/// <summary>
		/// The project itself is the source of dirty events, so this is null between projects.
		/// </summary>
		public override ISupportDirtyEvents DirtyEvents
		{
			get { return _project; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Wires child-view events to handlers in this class. Those handlers read _project
		/// directly, so they only work once a project is connected.
		/// </summary>
		public ProjectView()
		{
			InitializeComponent();

			// Subscribed to the application-wide Idle event so the variables view can be locked
			// while work is running.
			System.Windows.Forms.Application.Idle += new EventHandler(this.Application_Idle);

			viewDataFile.EditDataFile += ViewDataFile;
			viewDataFile.SummaryDataFile += SummarizeDataFile;

			// Opens the demographics file in a modal CSV editor. The editor is shown only when
			// LoadFile reports success, and only an IOException is caught and shown.
			viewDemographicFile.EditDemographicFile += (string strFile) =>
				{
					try
					{
						CsvEditor viewer = new CsvEditor();

						AppSettings.FormStateManager.Attach(viewer);

						if (viewer.LoadFile(strFile, AppSettings.CurrentCulture, CancellationToken.None))
						{
							viewer.HelpRequested += new HelpEventHandler((o, args) => { ApplicationInstance.ShowHelpTopic(null, null); });
							viewer.ShowDialog(this);
						}
					}
					catch (IOException ex)
					{
						MessageBox.Show(ex.Message, "View/Edit Demographics File", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				};

			// An index of -1 means nothing is selected. The settings view is then initialized with
			// a null model but still receives the variable and covariate info.
			viewModelList.SelectionChanged += (int var) =>
				{
					if (var != -1)
					{
						viewModelSettings.Initialize(_project.ModelManager.GetModel(var, _project.VariableInfo, false), _project.VariableInfo, _project.CovariateInfoProvider, AppSettings);
					}
					else
					{
						viewModelSettings.Initialize(null, _project.VariableInfo, _project.CovariateInfoProvider, AppSettings);
					}
				};

			viewModelList.ImportModelsClicked += EditImportModels_Click;

			// Shows the build preview for the given model only when the preview form's Initialize
			// call succeeds.
			viewModelSettings.BuildPreview += (IModel model) =>
				{
					BuildPreviewForm f = new BuildPreviewForm();

					AppSettings.FormStateManager.Attach(f);

					if (f.Initialize(HbRegApplication.Instance.LicenseManager, model, _project.DataInfo, _project.VariableInfo, _project.DemographicData, _project.TaskListInfo, _project.RespondentFilterInfo))
					{
						f.ShowDialog(this);
					}
				};

			// Exports the model's build to a CSV file the user picks, with Design as the default
			// name. The finally block restores the normal cursor even when the export throws.
			viewModelSettings.ExportBuild += (IModel model) =>
				{
					SaveFileDialog fileDlg = new SaveFileDialog();

					fileDlg.Filter = "Comma-separated values (*.csv)|*.csv";
					fileDlg.DefaultExt = ".csv";
					fileDlg.OverwritePrompt = true;
					fileDlg.FileName = "Design";

					if (fileDlg.ShowDialog() == DialogResult.OK)
					{
						try
						{
							this.Cursor = Cursors.WaitCursor;
							BuildExport.Export(HbRegApplication.Instance.LicenseManager, fileDlg.FileName, _project.DataInfo, _project.DemographicData, _project.TaskListInfo, _project.RespondentFilterInfo, _project.VariableInfo, model, AppSettings);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						finally
						{
							this.Cursor = Cursors.Default;
						}
					}
				};
			viewEstimation.HBEstimationItemClicked += new EstimationView.HBEstimationItemClickedHandler(this.Estimation_HBEstimationItemClicked);

			// Returns an HTML page for a stored utility run. The page starts with the model
			// settings report built from the archive's defaults file. Sections for average
			// utilities, filters, the estimation report and a shortened log follow, each only when
			// that file is in the archive. Any exception while reading or rendering yields a fixed
			// fallback page instead.
			viewUtilityManager.ViewSettings += new UtilityManagerView.ViewSettingsHandler((string strArchive) =>
				{
					try
					{
						using (BRASATECArchive archive = _project.UtilityManager.OpenArchive(strArchive))
						{
							// The defaults file holds the serialized Model. The project-ID file is
							// parsed into run info, whose project, generator and creation time
							// feed the report header.
							string strDefaults = archive.ExtractFile(_project.UtilityManager.DefaultSettingsFile);
							UtilityArchiveInfo runInfo = UtilityArchiveInfo.FromString(archive.ExtractFile(_project.UtilityManager.DefaultProjectIDFile));
							Model settings = XmlSerializer<Model>.ReadFromString(strDefaults, "");
							StringBuilder sb = new StringBuilder();

							sb.AppendLine("<html>");
							sb.AppendLine("<head>");
							sb.AppendLine("<style type=\"text/css\">");
							sb.AppendLine("   body {font-family:arial; font-size:10pt;}");
							sb.AppendLine("   h1 {font-size:12pt; margin-bottom:3px;}");
							sb.AppendLine("   p.subtitle {margin-left:10px; margin-top:0px;}");
							sb.AppendLine("   pre.subtitle {margin-left:10px; margin-top:0px;}");
							sb.AppendLine("   table {margin-left:10px; margin-top:0px;border-collapse: collapse;}");
							sb.AppendLine("   th,td {font-size:10pt;vertical-align:text-top;padding:3px;}");
							sb.AppendLine("   table,th,td {border: 1px solid black;}");
							sb.AppendLine("</style>");
							sb.AppendLine("</head>");
							sb.AppendLine("<body>");
							sb.Append(settings.HtmlReport(false, runInfo.Project, strArchive, runInfo.Generator, runInfo.Created, _project.VariableInfo));

							if (archive.FileList.Contains("meanbeta.csv"))
							{
								sb.AppendLine("<h1>Average Utilities</h1>");
								sb.AppendLine("<table><tr><th>Variable</th><th>Value</th></tr>");

								// The CSV is split on either kind of line break, with empty rows
								// dropped. Row 0 holds the variable names and row 1 holds their
								// values.
								string [] rows = archive.ExtractFile("meanbeta.csv").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

								// Both rows are split on the invariant culture's list separator, a
								// comma.
								string[] vars = rows[0].Split(new string[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator }, StringSplitOptions.RemoveEmptyEntries);
								string[] vals = rows[1].Split(new string[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator }, StringSplitOptions.RemoveEmptyEntries);

								for (int i = 0; i < vars.Length; i++)
								{
									// Each value is parsed as an invariant double and shown to
									// three decimals, so 0.12345 appears as 0.123. A value that
									// fails to parse prints ?? instead. So does a missing value
									// when row 1 is shorter than row 0.
									try
									{
										sb.AppendLine("<tr><td>{0}</td><td style='text-align:right'>{1}</td></tr>", vars[i], Convert.ToDouble(vals[i], CultureInfo.InvariantCulture).ToString("F3"));
									}
									catch
									{
										sb.AppendLine("<tr><td>{0}</td><td style='text-align:right'>??</td></tr>", vars[i]);
									}
								}
								sb.AppendLine("</table>");
							}

							if (archive.FileList.Contains("filters.txt"))
							{
								sb.AppendLine("<h1>Filters</h1>");
								sb.AppendLine("<p class=\"subtitle\">");
								// Both CRLF and bare LF become HTML line breaks. CRLF is replaced
								// first so that it yields one break rather than two.
								sb.AppendLine(archive.ExtractFile("filters.txt").Replace("\r\n", "<br>").Replace("\n", "<br>"));
								sb.AppendLine("</p>");
							}

							if (archive.FileList.Contains("report.txt"))
							{
								sb.AppendLine("<h1>Estimation Report</h1>");
								sb.AppendLine("<pre class=\"subtitle\">");
								sb.AppendLine(archive.ExtractFile("report.txt"));
								sb.AppendLine("</pre>");
							}

							if (archive.FileList.Contains("log.txt"))
							{
								sb.AppendLine("<h1>Log</h1>");
								sb.AppendLine("<pre class=\"subtitle\">");
								// Carriage returns are stripped before splitting on LF, so logs
								// with CRLF endings leave no stray characters in the lines.
								string[] lines = archive.ExtractFile("log.txt").Replace("\r", "").Split(new char[] { '\n' });

								if (lines.Length <= 30)
								{
									foreach (string strLine in lines)
									{
										sb.AppendLine(strLine);
									}
								}
								else
								{
									for (int i = 0; i < 20; ++i)
									{
										sb.AppendLine(lines[i]);
									}
									sb.AppendLine(".");
									sb.AppendLine(".");
									sb.AppendLine(".");
									for (int i = lines.Length - 6; i < lines.Length; ++i)
									{
										sb.AppendLine(lines[i]);
									}
								}
								sb.AppendLine("</pre>");
							}
							sb.AppendLine("</body>");
							sb.AppendLine("</html>");

							return sb.ToString();
						}
					}
					catch
					{
						// Any failure ends here, whether the archive cannot be opened, an entry
						// cannot be read or the settings cannot be parsed.
						return "<html><body><p style='font-family:arial'>The settings could not be displayed.  The utility run may have been deleted or corrupted.</p></body></html>";
					}
				});
		}
		#endregion

		#region Methods

		/// <summary>
		/// Setting ErrorList replaces the items, so the first selected index is captured
		/// beforehand. It is reselected afterwards only if the new list still has that many items.
		/// The selection follows the position, not the error that was selected.
		/// </summary>
		private void UpdateErrorList(IEnumerable<ErrorQueryResult> colProjectErrors)
		{
			int selectedIndex = -1;
			if (listViewCheckList.SelectedIndices != null && listViewCheckList.SelectedIndices.Count > 0)
			{
				selectedIndex = listViewCheckList.SelectedIndices[0];
			}

			listViewCheckList.ErrorList = colProjectErrors;
			if (selectedIndex > -1 && selectedIndex < listViewCheckList.Items.Count)
			{
				listViewCheckList.Items[selectedIndex].Selected = true;
			}
		}

		/// <summary>
		/// The wizard must be a CsvProjectWizard, and the project file name is derived from its
		/// data file.
		/// </summary>
		public override string GetProjectFileName(IWinFormsProjectWizard wizard)
		{
			var csvWizard = (CsvProjectWizard)wizard;
			return HBRegProject.CreateProjectFileName(csvWizard.DataFile);
		}

		/// <summary>
		/// Returns false with nothing changed if closing the current project is cancelled. On
		/// success it stores the status sink before InitializeProject, which ConnectUI needs, and
		/// marks an error check as pending. Any exception, including a null project from Create, is
		/// shown and reported as false.
		/// </summary>
		public override bool CreateProject(IWinFormsProjectWizard wizard, IAdvancedStatus status, IUserInteraction userInteraction)
		{
			try
			{
				var csvWizard = (CsvProjectWizard)wizard;
				string strDataFile = csvWizard.DataFile;
				string strDemoFile = csvWizard.DemographicsFile;

				if (_project != null && this.Close(userInteraction) == DialogResult.Cancel)
				{
					return false;
				}

				IHBRegProject project = HBRegProject.Create(strDataFile, strDemoFile, status, userInteraction, AppSettings);

				if (project == null)
				{
					throw new Exception("No further information is available.");
				}

				_status = status;

				InitializeProject(project);

				_eventOccurred = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("The project could not be created.  Please make sure your project and data files are valid.\n" + ex.Message, "Cannot create project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Follows the same order as CreateProject: close the current project, load the new one,
		/// store the status sink, connect the UI and flag an error check. A null result from
		/// OpenProject is turned into an exception so it gets the failure message that names the
		/// file.
		/// </summary>
		public override bool OpenProject(string projectFileName, IAdvancedStatus status, IUserInteraction userInteraction)
		{
			try
			{
				if (_project != null && this.Close(userInteraction) == DialogResult.Cancel)
				{
					return false;
				}

				IHBRegProject project = HBRegProject.OpenProject(projectFileName, status, userInteraction, AppSettings);

				if (project == null)
				{
					throw new Exception("No further information is available.");
				}

				_status = status;

				InitializeProject(project);

				_eventOccurred = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format("The project '{0}' could not be opened.  Please make sure your project and data files are valid.\n{1}", projectFileName, ex.Message), "Cannot open project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns OK at once when no project is loaded. Closing is refused while any estimation
		/// run is active. A null result from Save also cancels, while true or false both continue
		/// to teardown. Any exception from Save is shown and also cancels. Only after these checks
		/// does it disconnect the UI and clear _project.
		/// </summary>
		public override DialogResult Close(IUserInteraction userInteraction)
		{
			if(_project == null)
			{
				return DialogResult.OK;
			}

			try
			{
				if (viewEstimation.NumEstimatingRuns > 0)
				{
					MessageBox.Show("Please cancel any estimating runs before closing the project.", "Estimation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return DialogResult.Cancel;
				}

				bool? blnSave = _project.Save(userInteraction);
				if (!blnSave.HasValue)
				{
					return DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return DialogResult.Cancel;
			}

			DisconnectUI();
			_project = null;

			return DialogResult.OK;
		}

		/// <summary>
		/// Disconnects any current project and then sets the view's Enabled state. A null project
		/// leaves the view disabled and empty. Otherwise the project is stored and ConnectUI
		/// enables the view again.
		/// </summary>
		private void InitializeProject(IHBRegProject project) 
		{			
			if (_project != null)
			{
				DisconnectUI();
			}
			_project = null;

			// enable/disable ui
			this.Enabled = project != null;

			if (project == null)
			{
				return;
			}

			_project = project;

			ConnectUI();
		}

		/// <summary>
		/// Does nothing at design time. The project's dirty state is captured first and restored at
		/// the end, because populating the child views while InitializingUI is set could change it.
		/// Loading a project therefore neither dirties it nor cleans it.
		/// </summary>
		private void ConnectUI()
		{
			if (this.DesignMode)
			{
				return;
			}

			bool blnDirty = _project.IsDirty;

			_project.InitializingUI = true;

			_status.SetMessage("Loading project, please wait...");
			_status.SetShowErrors(ErrorDisplayStatus.Hide, null);

			// set events			
			_project.DirtyChanged += Project_DirtyChanged;

			// Both watched files share a callback that only raises the flag, and the next timer
			// tick re-runs the error query.
			_monitorProjectFiles.WatchFile(_project.DataInfo.GetDataFile(), (strFile, blnIsDeleted) => { _eventOccurred = true; });
			_monitorProjectFiles.WatchFile(_project.DemographicData.DemographicsFile, (strFile, blnIsDeleted) => { _eventOccurred = true; });

			// Inserts this view's File and Edit items into the parent form's menu according to
			// each item's MergeAction and MergeIndex. DisconnectUI reverts the merge.
			ToolStripManager.Merge(menuProject, ParentForm.MainMenuStrip);

			// populate controls
			richTextBoxNotes.Rtf = _project.GetNotes();

			viewDataFile.Initialize(_project.DataInfo);
			viewDemographicFile.Initialize(new BRASATEC.Desktop.Legacy.Demographics.DemographicDataToFileInfoAdapter(_project.DemographicData), _project.GetProjectPath());
			viewVariableInfo.Initialize(_project.VariableInfo, AppSettings.CurrentCulture);
			viewFilterWeights.Initialize(_project);
			viewModelList.Initialize(_project.VariableInfo, true);
			viewEstimation.Initialize(_project.VariableInfo);
			viewUtilityManager.Initialize(_project.UtilityManager, AppSettings.CurrentCulture);

			// Cleared before the dirty state is restored, so SetDirty or ClearDirty acts on the
			// finished load.
			_project.InitializingUI = false;

			if (blnDirty)
			{
				_project.SetDirty();
			}
			else
			{
				_project.ClearDirty();
			}

			_status.RestoreDefaultMessage();
			// Runs a first error check at once instead of waiting up to one 5000 ms timer
			// interval, then starts the timer.
			this.ErrorCheck_Tick(this, EventArgs.Empty);

			timerErrorCheck.Enabled = true;
			this.Enabled = true;
		}

		/// <summary>
		/// Reverses ConnectUI. It stops the error timer, unmerges the menu, drops the file watches,
		/// returns to the Home tab and clears the checklist and notes.
		/// </summary>
		private void DisconnectUI()
		{
			_status.SetMessage("Closing project, please wait...");

			// stop timers
			timerErrorCheck.Enabled = false;

			// remove controls
			ToolStripManager.RevertMerge(ParentForm.MainMenuStrip, menuProject);

			tabStripMain.SelectedItem = tabHome;

			_monitorProjectFiles.UnwatchAll();

			listViewCheckList.Items.Clear();
			richTextBoxNotes.Clear();
			tabStripMain.SelectedItem = tabHome;

			_status.RestoreDefaultMessage();

			_status.SetShowErrors(ErrorDisplayStatus.Hide, null);

			this.Enabled = false;
		}
		#endregion

		#region Events
		/// <summary>
		/// Runs on every application idle cycle, so the variables view is re-enabled as soon as
		/// counts and all estimation runs are finished.
		/// </summary>
		void Application_Idle(object sender, EventArgs e)
		{
			viewVariableInfo.Enabled = !_isCountsRunning && viewEstimation.NumEstimatingRuns == 0;
		}

		private void Project_DirtyChanged(object sender, BRASATEC.Desktop.Application.Abstractions.DirtyEventArgs e)
		{
			_eventOccurred = true;
		}

		/// <summary>
		/// The cast selects the IUserInteraction overload of Save for the null argument. Failures
		/// are shown here and not rethrown.
		/// </summary>
		void FileSave_Click(object sender, EventArgs e)
		{
			try
			{
				_project.Save((IUserInteraction)null);
				_eventOccurred = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
		}

		/// <summary>
		/// The chosen path is passed to SaveAs. Afterwards the utility-run view is re-initialized
		/// from the project's UtilityManager and an error check is flagged.
		/// </summary>
		void FileSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dlgFile = new SaveFileDialog();
				dlgFile.Filter = "HB-Reg Project (*.hbreg)|*.hbreg||";
				dlgFile.AddExtension = true;
				dlgFile.DefaultExt = ".hbreg";
				dlgFile.InitialDirectory = _project.GetProjectPath();
				dlgFile.RestoreDirectory = true;
				dlgFile.Title = "Save As";

				if (dlgFile.ShowDialog(this) == DialogResult.OK)
				{
					_project.SaveAs(dlgFile.FileName);
					viewUtilityManager.Initialize(_project.UtilityManager, AppSettings.CurrentCulture);
					_eventOccurred = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Saving Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
		}

		/// <summary>
		/// A new SimpleInterfaceRequest serves as the user interaction for the save step, and the
		/// result of Close is not used.
		/// </summary>
		void FileClose_Click(object sender, EventArgs e)
		{
			Close(new SimpleInterfaceRequest());
		}

		void EditViewDataFile_Click(object sender, EventArgs e)
		{
			ViewDataFile(_project.DataInfo.GetDataFile());
		}

		/// <summary>
		/// Replaces the variable specifications of each model named in an imported specification
		/// file. Entries are (dependent variable, independent variable, coding code) tuples,
		/// grouped by the dependent variable. A group whose key is not a dependent variable of the
		/// project is skipped. The project is marked dirty only when removing the old specs
		/// reported a change.
		/// </summary>
		void EditImportModels_Click(object sender, EventArgs e)
		{
			try
			{
				ImportModelSpecificationsForm f = new ImportModelSpecificationsForm();

				f.HelpRequested += new HelpEventHandler((s, helpargs) =>
					{
						ApplicationInstance.ShowHelpTopic("Importing-Model-Specifications", this);
					});

				if (f.ShowDialog(this) == DialogResult.OK)
				{
					ModelSpecificationFile specs = ModelSpecificationFile.OpenFile(f.ImportFile, AppSettings.CurrentCulture);
					if (specs.Specifications == null || specs.Specifications.Length == 0)
					{
						throw new Exception("The file does not contain any model specifications.");
					}

					bool blnDirty = false;

					// Example: a group with key 5 and tuples (5,2,3) and (5,7,1). Model 5 loses
					// all its specs, then gains variable 2 with dual coding and variable 7 with
					// dummy coding. Variable 7 gets price-slope coding instead if it is
					// continuous.
					foreach (IGrouping<int, Tuple<int, int, int>> group in specs.Specifications.GroupBy(t => t.Item1))
					{
						int var = group.Key;

						if (_project.VariableInfo.DependentVariables.Contains(var))
						{
							IModel model = _project.ModelManager.GetModel(var, _project.VariableInfo, false);

							// remove existing 
							blnDirty |= model.RemoveEmptyVariableSpecs();
							// Removes the spec at index 0 until none remain.
							while (model.VariableSpecCount > 0)
							{
								blnDirty |= model.RemoveVariableSpec(0);
							}

							foreach (Tuple<int, int, int> tuple in group)
							{
								int independentVar = tuple.Item2;
								AttributeCodingMethod coding;
								// Codes 2, 3 and 4 select effect, dual and linear coding. Any
								// other code, including 0 or 1, falls back to dummy coding.
								switch (tuple.Item3)
								{
									case 2: coding = AttributeCodingMethod.Effect; break;
									case 3: coding = AttributeCodingMethod.DualCoded; break;
									case 4: coding = AttributeCodingMethod.Linear; break;
									default: coding = AttributeCodingMethod.Dummy; break;
								}

								// A continuous (price-slope) variable gets price-slope coding unless linear
								// coding (code 4) was asked for.
								if (tuple.Item3 != 4 && _project.VariableInfo.GetVariableType(independentVar) == HbRegVariableType.IndependentContinuous)
								{
									coding = AttributeCodingMethod.PriceSlope;
								}

								_project.VariableInfo.GetVariableCategoryCount(var);

								model.AddVariableSpec(independentVar, coding);
							}
						}
					}

					if (blnDirty)
					{
						_project.SetDirty();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Import Model Specifications", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// Notes
		void Notes_TextChangedIdle(object sender, EventArgs e)
		{
			// Stores the notes box's current RTF on the project each time the box raises
			// TextChangedIdle.
			_project.SetNotes(richTextBoxNotes.Rtf);
		}

		// Error Checking
		private void ErrorCheck_Tick(object sender, EventArgs e)
		{
			// A tick that arrives while the previous check is still running is skipped, not
			// queued.
			if (!workerErrorCheck.IsBusy)
			{
				workerErrorCheck.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Runs on the worker thread and returns early when nothing has changed or no project is
		/// loaded. Otherwise it queries all errors and updates the checklist on the UI thread
		/// through Invoke. It then publishes the same list to the status. The flag is cleared only
		/// after the query succeeds, so a failed check runs again on the next tick.
		/// </summary>
		private void ErrorCheck_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (_eventOccurred == false || _project == null)
				{
					return;
				}

				_status.SetShowErrors(ErrorDisplayStatus.Working, null);

				ErrorQueryResultList lstProjectErrors =
					new ErrorQueryResultList(_project.QueryErrors(null));

				this.Invoke((MethodInvoker)delegate()
				{
					UpdateErrorList(lstProjectErrors);
				});

				_status.SetShowErrors(ErrorDisplayStatus.Show, lstProjectErrors);

				_eventOccurred = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error check", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// Edit/View data file
		private void ViewDataFile(string strFile)
		{
			// A missing file gets a message instead of the editor.
			if (File.Exists(strFile))
			{
				// warn for large files
				FileInfo fileInfo = new FileInfo(strFile);

				// 20 MB message
				const int SIZELIMITBYTES = 20 * 1024 * 1024;

				// The limit is 20 × 1024 × 1024 = 20,971,520 bytes. A larger file prompts first,
				// and answering No returns before the cursor or status changes.
				if (fileInfo.Length > SIZELIMITBYTES)
				{
					if (MessageBox.Show("The data file exceeds 20 MB in size.  While the data editor can open the file, you may experience decreased performance versus viewing it in a word processor program.  Would you like to continue?", "Large Data File", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
				}

				this.Cursor = Cursors.WaitCursor;
				_status.SetMessage("Loading data file, please wait...");

				try
				{
					CsvEditor viewer = new CsvEditor();

					AppSettings.FormStateManager.Attach(viewer);

					if (viewer.LoadFile(strFile, AppSettings.CurrentCulture, CancellationToken.None))
					{
						viewer.HelpRequested += new HelpEventHandler((o, args) => { ApplicationInstance.ShowHelpTopic("Introduction", this); });
						viewer.StartPosition = FormStartPosition.CenterParent;
						viewer.ShowDialog(this);
					}
				}
				catch (IOException ex)
				{
					MessageBox.Show(ex.Message, "View/Edit Data File", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				// Restored after the editor closes or after an IOException has been shown.
				_status.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			}
			else
			{
				MessageBox.Show("The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// Summarize data file
		private void SummarizeDataFile(string strFile)
		{
			// The summary is built from the project's DataInfo using the status sink. strFile is
			// used only for the existence check and the report title.
			if (File.Exists(strFile))
			{
				this.Cursor = Cursors.WaitCursor;
				_status.SetMessage("Summarizing data file, please wait...");

				try
				{
					TextReportForm viewer = new TextReportForm();

					AppSettings.FormStateManager.Attach(viewer);

					viewer.Title = String.Format("Summary of '{0}'", strFile);
					viewer.Text = _project.DataInfo.GetSummary(_status);
					// The report font comes from the DataEditorFont setting, which the cast
					// requires to be a Font.
					viewer.ReportFont = (Font)AppSettings.GetSetting("DataEditorFont");
					viewer.ShowDialog(this);
				}
				catch (IOException ex)
				{
					MessageBox.Show(ex.Message, "Summarize Data File", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				_status.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			}
			else
			{
				MessageBox.Show("The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// Respondent weights
		void RespFilterWeights_RestoreClicked(object sender, EventArgs e)
		{
			// Asks for confirmation first; answering No leaves the filters unchanged.
			if (MessageBox.Show("This will restore the default filter settings.  Do you want to continue?", "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			viewFilterWeights.RestoreDefaults();
		}

		/// <summary>
		/// Copies the HB settings of model dv onto the model of every other dependent variable.
		/// That covers burn-in, saved draws, skips, priors, target acceptance, random seed and the
		/// alpha matrix type and covariates. Each covariate entry is cloned through Select.
		/// </summary>
		void ModelSettings_ApplyHB(int dv)
		{
			IModel model = _project.ModelManager.GetModel(dv, _project.VariableInfo, true);
			foreach (int var in _project.VariableInfo.DependentVariables)
			{
				if (var != dv)
				{
					IModel modelTemp = _project.ModelManager.GetModel(var, _project.VariableInfo, false);

					modelTemp.Settings.BurnInIterations = model.Settings.BurnInIterations;
					modelTemp.Settings.SavedDrawDount = model.Settings.SavedDrawDount;
					modelTemp.Settings.SkipDraws = model.Settings.SkipDraws;
					modelTemp.Settings.SkipGraph = model.Settings.SkipGraph;
					modelTemp.Settings.SkipLog = model.Settings.SkipLog;
					modelTemp.Settings.PriorDegreesOfFreedom = model.Settings.PriorDegreesOfFreedom;
					modelTemp.Settings.PriorVariance = model.Settings.PriorVariance;
					modelTemp.Settings.TargetAcceptance = model.Settings.TargetAcceptance;
					modelTemp.Settings.RandomSeed = model.Settings.RandomSeed;
					modelTemp.Settings.AlphaMatrixInfo.Type = model.Settings.AlphaMatrixInfo.Type;
					modelTemp.Settings.AlphaMatrixInfo.CovariateInfo = model.Settings.AlphaMatrixInfo.CovariateInfo.Select(x => x.Clone());
				}
			}
		}

		/// <summary>
		/// Validates the model and estimates its build and memory size, then queues the estimation
		/// on the thread pool with that size as its cost. Errors before queuing go to the outer
		/// catch, and errors during the run go to the inner one. Both map known memory failures to
		/// friendlier text, log the error, show it on the UI thread and abort the progress item.
		/// </summary>
		void Estimation_HBEstimationItemClicked(int var, IHBProgress progress)
		{
			try
			{
				// check for validity
				IModel model;
				string[] errorMessages = null;
				// Only the first validation message is raised.
				if (_project.ModelManager.IsModelValid(var, _project.VariableInfo, ref errorMessages) == false)
				{
					throw new Exception(errorMessages[0]);
				}

				using (TraceTimer timer = new TraceTimer("Estimate build size"))
				{
					model = _project.ModelManager.GetModel(var, _project.VariableInfo, true);
					EstimateBuildSizeResult buildSizeResult = BRASATEC.Analysis.Build.HbReg.Build.EstimateBuildSize(HbRegApplication.Instance.LicenseManager, _project.DataInfo, _project.DemographicData, _project.TaskListInfo, _project.RespondentFilterInfo, model.Settings.AlphaMatrixInfo, _project.VariableInfo, model);
					// When the data and filters admit no respondents, the request stops here
					// before anything is queued.
					if (buildSizeResult.BuiltRespondentCount == 0)
					{
						throw new Exception("No respondents were included.  Please check the data file and respondent filters.");
					}
					// Three byte counts, at eight bytes per double, are summed below; this build
					// size is the first. Per respondent, the design matrix holds the coded
					// covariates, the variables and one extra value. With 1000 respondents, 2
					// coded covariates and 10 variables that is 1000 × (16 + 80 + 8) = 104,000
					// bytes.
					long buildSize = buildSizeResult.BuildSize;

					// estimate model size
					long designMatrixSize = (long)buildSizeResult.BuiltRespondentCount * (long)((sizeof(Double) * model.Settings.AlphaMatrixInfo.NumCodedCovariates) + (sizeof(Double) * buildSizeResult.VariableCount) + sizeof(Double));
					// Each saved draw holds every variable plus one extra value, per respondent.
					// For 1000 respondents, 1000 saved draws and 10 variables that is 1000 × 1000
					// × (80 + 8) = 88,000,000 bytes.
					long drawsSize = (long)buildSizeResult.BuiltRespondentCount * (long)model.Settings.SavedDrawDount * (long)((sizeof(Double) * buildSizeResult.VariableCount) + sizeof(Double));
					timer.Finish();
					// The three sizes are summed into one cost for the pool. The delegate runs
					// later on a pool thread and uses the captured model and progress.
					_threadPool.QueueWork(buildSize + designMatrixSize + drawsSize,
						delegate()
						{
							try
							{
								EventLogger.WriteEntry(String.Format("Beginning estimation of {0} (HB)", _project.VariableInfo.GetVariableLabel(model.DependentVariable)));

								// A run cancelled while waiting in the queue skips estimation but
								// still writes the finish log entry.
								if (!progress.CheckForCancel())
								{
									ModelEstimation.Estimate(HbRegApplication.Instance.LicenseManager, model, _project, _project.UtilityManager, AppSettings, progress);
								}
								EventLogger.WriteEntry(String.Format("Finished estimation of {0} (HB)", _project.VariableInfo.GetVariableLabel(model.DependentVariable)));
							}
							catch (Exception ex)
							{
								string strMessage = ex.Message;

								// check for capacity error
								if (ex is ArgumentOutOfRangeException && (ex as ArgumentOutOfRangeException).ParamName == "capacity")
								{
									// Replaces the message when the exception is an
									// ArgumentOutOfRangeException whose parameter name is
									// capacity.
									strMessage = "The memory requirements for this model exceed the system capabilities.";
								}

								// check for paging error
								if (strMessage.StartsWith("The paging file is too small for this operation to complete"))
								{
									// Replaces any message that begins with the paging-file text
									// with a try-again message.
									strMessage = "The system could not allocate enough memory to run this model at this time.  Please try again later.";
								}

								EventLogger.WriteEntry(String.Format("Error estimating {0} (HB): {1}", _project.VariableInfo.GetVariableLabel(model.DependentVariable), strMessage));

								// MessageBox must run on the UI thread, so it is marshalled there
								// with Invoke from the pool thread.
								this.Invoke((MethodInvoker)delegate()
								{
									MessageBox.Show(this, strMessage, "Estimation error", MessageBoxButtons.OK, MessageBoxIcon.Information);
								});

								progress.Abort(strMessage);
							}

						});
				}
			}
			catch (Exception ex)
			{
				// Applies the same message mapping as the queued job, for failures during
				// validation and size estimation on the calling thread.
				string strMessage = ex.Message;

				// check for capacity error
				if (ex is ArgumentOutOfRangeException && (ex as ArgumentOutOfRangeException).ParamName == "capacity")
				{
					strMessage = "The memory requirements for this model exceed the system capabilities.";
				}

				// check for paging error
				if (strMessage.StartsWith("The paging file is too small for this operation to complete"))
				{
					strMessage = "The system could not allocate enough memory to run this model at this time.  Please try again later.";
				}

				// Uses var rather than model, because model may still be unassigned when the
				// failure comes before GetModel.
				EventLogger.WriteEntry(String.Format("Error estimating {0} (HB): {1}", _project.VariableInfo.GetVariableLabel(var), strMessage));

				this.Invoke((MethodInvoker)delegate()
				{
					MessageBox.Show(this, strMessage, "Estimation error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				});

				progress.Abort(strMessage);
			}
		}

		/// <summary>
		/// Maps the selected tab to a help topic. On the models tab, the settings view's current
		/// sub-tab decides the topic, and the settings and advanced sub-tabs share one. Any other
		/// sub-tab value shows no help.
		/// </summary>
		private void ProjectView_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (tabStripMain.SelectedItem == tabHome)
			{
				ApplicationInstance.ShowHelpTopic("Overview", this);
			}
			else if (tabStripMain.SelectedItem == tabData)
			{
				ApplicationInstance.ShowHelpTopic("DataFileTab", this);
			}
			else if (tabStripMain.SelectedItem == tabVariables)
			{
				ApplicationInstance.ShowHelpTopic("VariablesTab", this);
			}
			else if (tabStripMain.SelectedItem == tabFilters)
			{
				ApplicationInstance.ShowHelpTopic("FiltersandWeightingTab", this);
			}
			else if (tabStripMain.SelectedItem == tabModels)
			{
				if (viewModelSettings.CurrentTab == "tabModels")
				{
					ApplicationInstance.ShowHelpTopic("SpecifyModelsVariableCodin", this);
				}
				else if (viewModelSettings.CurrentTab == "tabSettings")
				{
					ApplicationInstance.ShowHelpTopic("HBSettings", this);
				}
				else if (viewModelSettings.CurrentTab == "tabAdvanced")
				{
					ApplicationInstance.ShowHelpTopic("HBSettings", this);
				}
			}
			else if (tabStripMain.SelectedItem == tabEstimation)
			{
				ApplicationInstance.ShowHelpTopic("EstimateModels", this);
			}
			else if (tabStripMain.SelectedItem == tabUtilities)
			{
				ApplicationInstance.ShowHelpTopic("ManagingYourRuns", this);
			}
		}
		#endregion

		#region Dispose methods
		/// <summary>
		/// Disposes the designer components and the estimation thread pool before calling the base
		/// class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					_threadPool.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds the designer layout: seven tabs, the error checklist and notes on Home, and a
		/// hidden menu strip whose items merge into the parent menu at fixed indices. It also sets
		/// up the 5000 ms error-check timer and the worker that runs ErrorCheck_DoWork. The
		/// handlers for notes, filter restore, HB apply, the menu items and help are wired here
		/// rather than in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabStripMain = new BRASATEC.Desktop.WinForms.Core.TabStrip();
			this.tabHome = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.splitHome = new System.Windows.Forms.SplitContainer();
			this.groupErrors = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.lblErrorSummary = new System.Windows.Forms.Label();
			this.listViewCheckList = new BRASATEC.Desktop.WinForms.Application.ErrorChecklistView();
			this.groupNotes = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.richTextBoxNotes = new BRASATEC.Desktop.WinForms.Core.RichTextBox();
			this.tabData = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.groupDataFiles = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.viewDataFile = new BRASATEC.Desktop.WinForms.HbReg.Data.DataFileView();
			this.viewDemographicFile = new BRASATEC.Desktop.WinForms.Data.Core.DemographicFileView();
			this.tabVariables = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.viewVariableInfo = new BRASATEC.Desktop.WinForms.HbReg.Data.VariableInfoView();
			this.tabFilters = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.restoreRespFilterWeights = new BRASATEC.Desktop.WinForms.Core.RestoreContainer();
			this.viewFilterWeights = new BRASATEC.Desktop.WinForms.HbReg.App.FiltersView();
			this.tabModels = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.viewModelList = new BRASATEC.Desktop.WinForms.HbReg.Project.ModelListView();
			this.viewModelSettings = new BRASATEC.Desktop.WinForms.HbReg.Project.ModelSettingsView();
			this.tabEstimation = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.viewEstimation = new BRASATEC.Desktop.WinForms.HbReg.App.EstimationView();
			this.tabUtilities = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
			this.viewUtilityManager = new BRASATEC.Desktop.WinForms.HbReg.Utilities.UtilityManagerView();
			this.workerErrorCheck = new System.ComponentModel.BackgroundWorker();
			this.timerErrorCheck = new System.Windows.Forms.Timer(this.components);
			this.menuProject = new System.Windows.Forms.MenuStrip();
			this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorProject = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemFileClose = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemEditViewDataFile = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.tabStripMain)).BeginInit();
			this.tabStripMain.SuspendLayout();
			this.tabHome.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitHome)).BeginInit();
			this.splitHome.Panel1.SuspendLayout();
			this.splitHome.Panel2.SuspendLayout();
			this.splitHome.SuspendLayout();
			this.groupErrors.SuspendLayout();
			this.groupNotes.SuspendLayout();
			this.tabData.SuspendLayout();
			this.groupDataFiles.SuspendLayout();
			this.tabVariables.SuspendLayout();
			this.tabFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.restoreRespFilterWeights)).BeginInit();
			this.restoreRespFilterWeights.Panel1.SuspendLayout();
			this.restoreRespFilterWeights.SuspendLayout();
			this.tabModels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabEstimation.SuspendLayout();
			this.tabUtilities.SuspendLayout();
			this.menuProject.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabStripMain
			// 
			this.tabStripMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabStripMain.Items.AddRange(new BRASATEC.Desktop.WinForms.Core.TabStripItem[] {
            this.tabHome,
            this.tabData,
            this.tabVariables,
            this.tabFilters,
            this.tabModels,
            this.tabEstimation,
            this.tabUtilities});
			this.tabStripMain.Location = new System.Drawing.Point(0, 0);
			this.tabStripMain.Name = "tabStripMain";
			this.tabStripMain.ShowOverflowGlyph = BRASATEC.Desktop.WinForms.Core.TabStrip.ShowOverflowGlyphOptions.ShowOverflowTab;
			this.tabStripMain.Size = new System.Drawing.Size(1000, 700);
			this.tabStripMain.TabBackColor = System.Drawing.SystemColors.Window;
			this.tabStripMain.TabIndex = 7;
			this.tabStripMain.Text = "tabStrip1";
			// 
			// tabHome
			// 
			this.tabHome.Controls.Add(this.splitHome);
			this.tabHome.Name = "tabHome";
			this.tabHome.Size = new System.Drawing.Size(998, 679);
			this.tabHome.TabIndex = 0;
			this.tabHome.Title = "Home";
			// 
			// splitHome
			// 
			this.splitHome.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitHome.Location = new System.Drawing.Point(0, 0);
			this.splitHome.Margin = new System.Windows.Forms.Padding(5);
			this.splitHome.Name = "splitHome";
			this.splitHome.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitHome.Panel1
			// 
			this.splitHome.Panel1.Controls.Add(this.groupErrors);
			// 
			// splitHome.Panel2
			// 
			this.splitHome.Panel2.Controls.Add(this.groupNotes);
			this.splitHome.Size = new System.Drawing.Size(998, 679);
			this.splitHome.SplitterDistance = 240;
			this.splitHome.TabIndex = 9;
			// 
			// groupErrors
			// 
			this.groupErrors.BackColor = System.Drawing.SystemColors.Window;
			this.groupErrors.Controls.Add(this.lblErrorSummary);
			this.groupErrors.Controls.Add(this.listViewCheckList);
			this.groupErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupErrors.Location = new System.Drawing.Point(0, 0);
			this.groupErrors.Margin = new System.Windows.Forms.Padding(5);
			this.groupErrors.Name = "groupErrors";
			this.groupErrors.ShowClose = false;
			this.groupErrors.Size = new System.Drawing.Size(998, 240);
			this.groupErrors.TabIndex = 9;
			this.groupErrors.TabStop = false;
			this.groupErrors.Text = "Error Checking";
			// 
			// lblErrorSummary
			// 
			this.lblErrorSummary.AutoSize = true;
			this.lblErrorSummary.Location = new System.Drawing.Point(8, 29);
			this.lblErrorSummary.Margin = new System.Windows.Forms.Padding(0);
			this.lblErrorSummary.Name = "lblErrorSummary";
			this.lblErrorSummary.Size = new System.Drawing.Size(386, 13);
			this.lblErrorSummary.TabIndex = 4;
			this.lblErrorSummary.Text = "The project is periodically checked for errors.  Any problems are displayed below" +
    ".";
			// 
			// listViewCheckList
			// 
			this.listViewCheckList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewCheckList.FullRowSelect = true;
			this.listViewCheckList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewCheckList.Location = new System.Drawing.Point(8, 45);
			this.listViewCheckList.Margin = new System.Windows.Forms.Padding(0);
			this.listViewCheckList.MultiSelect = false;
			this.listViewCheckList.Name = "listViewCheckList";
			this.listViewCheckList.Size = new System.Drawing.Size(982, 185);
			this.listViewCheckList.TabIndex = 3;
			this.listViewCheckList.UseCompatibleStateImageBehavior = false;
			this.listViewCheckList.View = System.Windows.Forms.View.Details;
			// 
			// groupNotes
			// 
			this.groupNotes.BackColor = System.Drawing.SystemColors.Window;
			this.groupNotes.Controls.Add(this.richTextBoxNotes);
			this.groupNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupNotes.Location = new System.Drawing.Point(0, 0);
			this.groupNotes.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
			this.groupNotes.Name = "groupNotes";
			this.groupNotes.ShowClose = false;
			this.groupNotes.Size = new System.Drawing.Size(998, 435);
			this.groupNotes.TabIndex = 6;
			this.groupNotes.TabStop = false;
			this.groupNotes.Text = "Project Notes";
			// 
			// richTextBoxNotes
			// 
			this.richTextBoxNotes.AcceptsTab = true;
			this.richTextBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBoxNotes.Location = new System.Drawing.Point(8, 26);
			this.richTextBoxNotes.Margin = new System.Windows.Forms.Padding(0);
			this.richTextBoxNotes.Name = "richTextBoxNotes";
			this.richTextBoxNotes.Size = new System.Drawing.Size(982, 406);
			this.richTextBoxNotes.TabIndex = 0;
			this.richTextBoxNotes.Text = "";
			this.richTextBoxNotes.TextChangedIdle += new System.EventHandler(this.Notes_TextChangedIdle);
			// 
			// tabData
			// 
			this.tabData.Controls.Add(this.groupDataFiles);
			this.tabData.Name = "tabData";
			this.tabData.Size = new System.Drawing.Size(998, 679);
			this.tabData.TabIndex = 6;
			this.tabData.Title = "Data Files";
			// 
			// groupDataFiles
			// 
			this.groupDataFiles.BackColor = System.Drawing.SystemColors.Window;
			this.groupDataFiles.Controls.Add(this.viewDataFile);
			this.groupDataFiles.Controls.Add(this.viewDemographicFile);
			this.groupDataFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupDataFiles.Location = new System.Drawing.Point(0, 0);
			this.groupDataFiles.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
			this.groupDataFiles.Name = "groupDataFiles";
			this.groupDataFiles.ShowClose = false;
			this.groupDataFiles.Size = new System.Drawing.Size(998, 679);
			this.groupDataFiles.TabIndex = 5;
			this.groupDataFiles.TabStop = false;
			this.groupDataFiles.Text = "Data Files";
			// 
			// viewDataFile
			// 
			this.viewDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.viewDataFile.Location = new System.Drawing.Point(8, 31);
			this.viewDataFile.Name = "viewDataFile";
			this.viewDataFile.Size = new System.Drawing.Size(982, 37);
			this.viewDataFile.TabIndex = 4;
			// 
			// viewDemographicFile
			// 
			this.viewDemographicFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.viewDemographicFile.Location = new System.Drawing.Point(8, 80);
			this.viewDemographicFile.Name = "viewDemographicFile";
			this.viewDemographicFile.Size = new System.Drawing.Size(982, 37);
			this.viewDemographicFile.TabIndex = 3;
			// 
			// tabVariables
			// 
			this.tabVariables.Controls.Add(this.viewVariableInfo);
			this.tabVariables.Name = "tabVariables";
			this.tabVariables.Size = new System.Drawing.Size(998, 679);
			this.tabVariables.TabIndex = 1;
			this.tabVariables.Title = "Variables";
			// 
			// viewVariableInfo
			// 
			this.viewVariableInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewVariableInfo.Location = new System.Drawing.Point(0, 0);
			this.viewVariableInfo.Name = "viewVariableInfo";
			this.viewVariableInfo.Size = new System.Drawing.Size(998, 679);
			this.viewVariableInfo.TabIndex = 0;
			// 
			// tabFilters
			// 
			this.tabFilters.Controls.Add(this.restoreRespFilterWeights);
			this.tabFilters.Name = "tabFilters";
			this.tabFilters.Size = new System.Drawing.Size(998, 679);
			this.tabFilters.TabIndex = 9;
			this.tabFilters.Title = "Filters";
			// 
			// restoreRespFilterWeights
			// 
			this.restoreRespFilterWeights.Dock = System.Windows.Forms.DockStyle.Fill;
			this.restoreRespFilterWeights.Location = new System.Drawing.Point(0, 0);
			this.restoreRespFilterWeights.Name = "restoreRespFilterWeights";
			// 
			// restoreRespFilterWeights.Panel1
			// 
			this.restoreRespFilterWeights.Panel1.BackColor = System.Drawing.SystemColors.Window;
			this.restoreRespFilterWeights.Panel1.Controls.Add(this.viewFilterWeights);
			// 
			// restoreRespFilterWeights.Panel2
			// 
			this.restoreRespFilterWeights.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.restoreRespFilterWeights.Size = new System.Drawing.Size(998, 679);
			this.restoreRespFilterWeights.TabIndex = 0;
			this.restoreRespFilterWeights.RestoreClicked += new System.EventHandler(this.RespFilterWeights_RestoreClicked);
			// 
			// viewFilterWeights
			// 
			this.viewFilterWeights.AutoScroll = true;
			this.viewFilterWeights.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewFilterWeights.Location = new System.Drawing.Point(0, 0);
			this.viewFilterWeights.Name = "viewFilterWeights";
			this.viewFilterWeights.Size = new System.Drawing.Size(998, 653);
			this.viewFilterWeights.TabIndex = 0;
			// 
			// tabModels
			// 
			this.tabModels.Controls.Add(this.splitContainer1);
			this.tabModels.Name = "tabModels";
			this.tabModels.Size = new System.Drawing.Size(998, 679);
			this.tabModels.TabIndex = 3;
			this.tabModels.Title = "Specify Models";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.viewModelList);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.viewModelSettings);
			this.splitContainer1.Size = new System.Drawing.Size(998, 679);
			this.splitContainer1.SplitterDistance = 171;
			this.splitContainer1.TabIndex = 1;
			// 
			// viewModelList
			// 
			this.viewModelList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewModelList.Location = new System.Drawing.Point(0, 0);
			this.viewModelList.Name = "viewModelList";
			this.viewModelList.Size = new System.Drawing.Size(250, 680);
			this.viewModelList.TabIndex = 0;
			// 
			// viewModelSettings
			// 
			this.viewModelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewModelSettings.Location = new System.Drawing.Point(0, 0);
			this.viewModelSettings.Name = "viewModelSettings";
			this.viewModelSettings.Size = new System.Drawing.Size(823, 679);
			this.viewModelSettings.TabIndex = 0;
			this.viewModelSettings.ApplyHB += new BRASATEC.Desktop.WinForms.HbReg.Project.ModelSettingsView.ApplySettingsHandler(this.ModelSettings_ApplyHB);
			// 
			// tabEstimation
			// 
			this.tabEstimation.Controls.Add(this.viewEstimation);
			this.tabEstimation.Name = "tabEstimation";
			this.tabEstimation.Size = new System.Drawing.Size(998, 679);
			this.tabEstimation.TabIndex = 7;
			this.tabEstimation.Title = "Estimate Models";
			// 
			// viewEstimation
			// 
			this.viewEstimation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewEstimation.Location = new System.Drawing.Point(0, 0);
			this.viewEstimation.Name = "viewEstimation";
			this.viewEstimation.Size = new System.Drawing.Size(998, 679);
			this.viewEstimation.TabIndex = 0;
			// 
			// tabUtilities
			// 
			this.tabUtilities.Controls.Add(this.viewUtilityManager);
			this.tabUtilities.Name = "tabUtilities";
			this.tabUtilities.Size = new System.Drawing.Size(998, 679);
			this.tabUtilities.TabIndex = 4;
			this.tabUtilities.Title = "Utility Runs";
			// 
			// viewUtilityManager
			// 
			this.viewUtilityManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewUtilityManager.Location = new System.Drawing.Point(0, 0);
			this.viewUtilityManager.Name = "viewUtilityManager";
			this.viewUtilityManager.Size = new System.Drawing.Size(998, 679);
			this.viewUtilityManager.TabIndex = 0;
			// 
			// workerErrorCheck
			// 
			this.workerErrorCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ErrorCheck_DoWork);
			// 
			// timerErrorCheck
			// 
			this.timerErrorCheck.Interval = 5000;
			this.timerErrorCheck.Tick += new System.EventHandler(this.ErrorCheck_Tick);
			// 
			// menuProject
			// 
			this.menuProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit});
			this.menuProject.Location = new System.Drawing.Point(0, 0);
			this.menuProject.Name = "menuProject";
			this.menuProject.Size = new System.Drawing.Size(1000, 24);
			this.menuProject.TabIndex = 8;
			this.menuProject.Visible = false;
			// 
			// menuItemFile
			// 
			this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparatorProject,
            this.menuItemFileSave,
            this.menuItemFileSaveAs,
            this.menuItemFileClose});
			this.menuItemFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.menuItemFile.Name = "menuItemFile";
			this.menuItemFile.Size = new System.Drawing.Size(37, 20);
			this.menuItemFile.Text = "&File";
			// 
			// toolStripSeparatorProject
			// 
			this.toolStripSeparatorProject.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparatorProject.MergeIndex = 2;
			this.toolStripSeparatorProject.Name = "toolStripSeparatorProject";
			this.toolStripSeparatorProject.Size = new System.Drawing.Size(135, 6);
			// 
			// menuItemFileSave
			// 
			this.menuItemFileSave.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuItemFileSave.MergeIndex = 3;
			this.menuItemFileSave.Name = "menuItemFileSave";
			this.menuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.menuItemFileSave.Size = new System.Drawing.Size(138, 22);
			this.menuItemFileSave.Text = "&Save";
			this.menuItemFileSave.Click += new System.EventHandler(this.FileSave_Click);
			// 
			// menuItemFileSaveAs
			// 
			this.menuItemFileSaveAs.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuItemFileSaveAs.MergeIndex = 4;
			this.menuItemFileSaveAs.Name = "menuItemFileSaveAs";
			this.menuItemFileSaveAs.Size = new System.Drawing.Size(138, 22);
			this.menuItemFileSaveAs.Text = "Save &As...";
			this.menuItemFileSaveAs.Click += new System.EventHandler(this.FileSaveAs_Click);
			// 
			// menuItemFileClose
			// 
			this.menuItemFileClose.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuItemFileClose.MergeIndex = 5;
			this.menuItemFileClose.Name = "menuItemFileClose";
			this.menuItemFileClose.Size = new System.Drawing.Size(138, 22);
			this.menuItemFileClose.Text = "&Close";
			this.menuItemFileClose.Click += new System.EventHandler(this.FileClose_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditViewDataFile});
			this.menuItemEdit.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.menuItemEdit.Name = "menuItemEdit";
			this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
			this.menuItemEdit.Text = "&Edit";
			// 
			// menuItemEditViewDataFile
			// 
			this.menuItemEditViewDataFile.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuItemEditViewDataFile.MergeIndex = 3;
			this.menuItemEditViewDataFile.Name = "menuItemEditViewDataFile";
			this.menuItemEditViewDataFile.Size = new System.Drawing.Size(156, 22);
			this.menuItemEditViewDataFile.Text = "&View Data File...";
			this.menuItemEditViewDataFile.Click += new System.EventHandler(this.EditViewDataFile_Click);
			// 
			// ProjectView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.menuProject);
			this.Controls.Add(this.tabStripMain);
			this.Name = "ProjectView";
			this.Size = new System.Drawing.Size(1000, 700);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProjectView_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.tabStripMain)).EndInit();
			this.tabStripMain.ResumeLayout(false);
			this.tabHome.ResumeLayout(false);
			this.splitHome.Panel1.ResumeLayout(false);
			this.splitHome.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitHome)).EndInit();
			this.splitHome.ResumeLayout(false);
			this.groupErrors.ResumeLayout(false);
			this.groupErrors.PerformLayout();
			this.groupNotes.ResumeLayout(false);
			this.tabData.ResumeLayout(false);
			this.groupDataFiles.ResumeLayout(false);
			this.tabVariables.ResumeLayout(false);
			this.tabFilters.ResumeLayout(false);
			this.restoreRespFilterWeights.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.restoreRespFilterWeights)).EndInit();
			this.restoreRespFilterWeights.ResumeLayout(false);
			this.tabModels.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.tabEstimation.ResumeLayout(false);
			this.tabUtilities.ResumeLayout(false);
			this.menuProject.ResumeLayout(false);
			this.menuProject.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Owns the error-check timer.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private BRASATEC.Desktop.WinForms.Core.TabStrip tabStripMain;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabHome;
		private System.Windows.Forms.SplitContainer splitHome;
		private BRASATEC.Desktop.WinForms.Core.GroupPanel groupErrors;
		private System.Windows.Forms.Label lblErrorSummary;
		/// <summary>
		/// Shows the latest error query result, which is set through ErrorList.
		/// </summary>
		private BRASATEC.Desktop.WinForms.Application.ErrorChecklistView listViewCheckList;
		private BRASATEC.Desktop.WinForms.Core.GroupPanel groupNotes;
		private BRASATEC.Desktop.WinForms.Core.RichTextBox richTextBoxNotes;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabData;
		private BRASATEC.Desktop.WinForms.Core.GroupPanel groupDataFiles;
		private BRASATEC.Desktop.WinForms.Data.Core.DemographicFileView viewDemographicFile;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabVariables;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabModels;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabUtilities;
		/// <summary>
		/// Runs ErrorCheck_DoWork; each tick checks IsBusy first, so only one check runs at a time.
		/// </summary>
		private System.ComponentModel.BackgroundWorker workerErrorCheck;
		/// <summary>
		/// Ticks every 5000 ms once ConnectUI enables it, and DisconnectUI stops it.
		/// </summary>
		private System.Windows.Forms.Timer timerErrorCheck;
		/// <summary>
		/// Never shown on its own; its items are merged into the parent form's main menu.
		/// </summary>
		private System.Windows.Forms.MenuStrip menuProject;
		private System.Windows.Forms.ToolStripMenuItem menuItemFile;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorProject;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileSave;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveAs;
		private System.Windows.Forms.ToolStripMenuItem menuItemFileClose;
		private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
		private System.Windows.Forms.ToolStripMenuItem menuItemEditViewDataFile;
		private BRASATEC.Desktop.WinForms.HbReg.Data.VariableInfoView viewVariableInfo;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private BRASATEC.Desktop.WinForms.HbReg.Project.ModelSettingsView viewModelSettings;
		private BRASATEC.Desktop.WinForms.HbReg.Project.ModelListView viewModelList;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabEstimation;
		private BRASATEC.Desktop.WinForms.Core.TabStripItem tabFilters;
		private BRASATEC.Desktop.WinForms.HbReg.Data.DataFileView viewDataFile;
		private BRASATEC.Desktop.WinForms.Core.RestoreContainer restoreRespFilterWeights;
		private FiltersView viewFilterWeights;
		private EstimationView viewEstimation;
		private BRASATEC.Desktop.WinForms.HbReg.Utilities.UtilityManagerView viewUtilityManager;

		/// <summary>
		/// Interval passed to the project-file monitor when it is created.
		/// </summary>
		private const int WatchInterval = 3000;
	}
}
