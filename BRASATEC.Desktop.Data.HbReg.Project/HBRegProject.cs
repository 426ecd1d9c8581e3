/*
 * Holds an HB-Reg project: its parameters, its file location and whether it has unsaved changes. A
 * project starts either from a CSV import (Create) or from an XML project file (OpenProject). Both
 * then build a UtilityManager from the project's name, folder and variable table, and route the
 * parameters' dirty events into SetDirty. Save writes the parameters with the data and
 * demographics paths made relative to the project file, then puts back the absolute paths. Two
 * flags drive saving: IsDirty for content, with DirtyChanged events, and a separate flag for the
 * UI location only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

// BRASATEC References..
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    /// <summary>
    /// Shared numeric caps, declared as constants so they are read without any instance.
    /// </summary>
    public abstract class HBRegLimits_v1_0_0
    {
        public const int MaxVariables = 1000;
        public const int MaxTasks = 1000;
        public const int MaxCovariates = 1000;

        public const int MaxLabRespondents = 250;
        public const int MaxDemoRespondents = 50;
    }

    public class HBRegProject : IHBRegProject, IProject, ISupportErrorQueries, ISupportDirtyEvents, ICovariateInfoProvider
    {
        /// <summary>
        /// Starts true, so a project made by Create counts as unsaved until it is saved; a
        /// successful Load clears it.
        /// </summary>
        public bool IsDirty { get; private set; } = true;

        private string _projectFile = String.Empty;
        /// <summary>
        /// Set only by UILocation. It makes Save write the file but raises no DirtyChanged event
        /// and adds no unsaved warning in QueryErrors.
        /// </summary>
        private bool _isMetaDirty = false;
        /// <summary>
        /// Remains null until Create, OpenProject or SaveAs builds it, so UtilityManager returns
        /// null before then.
        /// </summary>
        private UtilityManager _utilityManager = null;

        [XmlIgnore]
        public const string ProjectExtension = ".hbreg";
        [XmlIgnore]
        public const string ProjectFilter = "HB-Reg Project (*.hbreg)|*.hbreg||";

        public HBRegProjectParams_v1_0_0 Parameters { get; private set; }
	
        /// <summary>
        /// While true, SetDirty does nothing at all, but ClearDirty still clears the flag and
        /// raises its event.
        /// </summary>
        public bool InitializingUI { get; set; } = false;

        #region Serialization

        /// <summary>
        /// If the root element is not HBRegProjectParams_v1_0_0, Parameters stays null, the
        /// project stays dirty, and this returns false. Any read or parse failure is rethrown
        /// to the caller.
        /// </summary>
        protected bool Load(string strProjectFile, IUserInteraction userInteraction)
        {
            try
            {
                _projectFile = strProjectFile;

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(_projectFile);

                // Make sure this is a valid HBReg project file
                if (xmlDocument.LastChild.Name == typeof(HBRegProjectParams_v1_0_0).Name)
                {
                    Parameters = new HBRegProjectParams_v1_0_0();
                    // The values read from the file are copied into a fresh instance, so
                    // Parameters is never left holding a half-built object from a failed read.
                    Parameters.CopyValues(BRASATEC.Data.XmlSerializers.Core.XmlSerializer<HBRegProjectParams_v1_0_0>.ReadFromFile(_projectFile, "HBRegProject"));

                    // Set locations relative to project file...
                    // Data File
                    Parameters.HBRegData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.HBRegData.DataFile);
                    // Demo Data file
                    if (string.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile) == false)
                        Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                    // Now unmark us as dirty...
                    ClearDirty();
                }
            }
            catch (Exception)
            {
                throw;
            }
            // True only when the root name matched and Parameters was assigned above.
            return (Parameters != null);
        }

        public string GetProjectFileName()
        {
            return (_projectFile);
        }

        public string GetProjectPath()
        {
            return Path.GetDirectoryName(_projectFile);
        }

        public string GetNotes()
        {
            return Parameters.Notes;
        }

        /// <summary>
        /// The return value is the project's dirty state, not whether the notes changed, so it can
        /// be true from an earlier edit even when the notes are the same.
        /// </summary>
        public bool SetNotes(string strNotes)
        {
            if (string.Compare(Parameters.Notes, strNotes) != 0)
            {
                Parameters.Notes = strNotes;
                SetDirty();
            }
            return (IsDirty);
        }

        /// <summary>
        /// Returns true when there is nothing to save or the file was written, false when the user
        /// answers No, and null on Cancel. Without a userInteraction it writes without asking.
        /// </summary>
        public bool? Save(IUserInteraction userInteraction = null)
        {
            if (IsDirty || _isMetaDirty)
            {
                if (userInteraction != null)
                {
                    UserInteractionResult result = userInteraction.Present($"The project '{_projectFile}' has changed.  Would you like to save your changes?", "Save Project", UserInteractionOption.YesNoCancel, UserInteractionIcon.None);
                    if (result == UserInteractionResult.No)
                    {
                        return false;
                    }
                    if (result == UserInteractionResult.Cancel)
                    {
                        return null;
                    }
                }

                // The absolute paths are kept in locals and replaced by paths relative to the
                // project file only for the write, then restored so the rest of the program keeps
                // using absolute paths.
                string strSaveDataFile = Parameters.HBRegData.DataFile;
                Parameters.HBRegData.DataFile = PathHelpers.ToRelativePath(_projectFile, Parameters.HBRegData.DataFile);
                string strSaveDemographicFile = String.Empty;
                if (string.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile) == false)
                {
                    // When the demographics path is null or empty, the saved local stays
                    // String.Empty, so the restore below leaves an empty string even if the path
                    // was null.
                    strSaveDemographicFile = Parameters.DemographicData.DemographicsFile ?? String.Empty;  // don't want to assume it's not null... some Demodata func returns a null val or ""...
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToRelativePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                XmlSerializer<HBRegProjectParams_v1_0_0>.WriteToFile(_projectFile, Parameters, "HBRegProject");

                Parameters.HBRegData.DataFile = strSaveDataFile;
                Parameters.DemographicData.DemographicsFile = strSaveDemographicFile;
                ClearDirty();
                // The metadata flag is reset here and not in ClearDirty, so loading or other
                // clears leave a pending UI-location change in place.
                _isMetaDirty = false;
            }
            return (true);
        }

        /// <summary>
        /// The file name is changed first so the new UtilityManager and the write both use the new
        /// name and folder. SetDirty forces Save to write even a clean project, unless
        /// InitializingUI is set. Save gets no userInteraction, so there is no prompt. The result
        /// is false after a successful write.
        /// </summary>
        public bool SaveAs(string strNewProjectFile)
        {
            _projectFile = strNewProjectFile;
            // Utilities are stored in the project path so we need to copy them when the project path is updated...
            _utilityManager = new UtilityManager(Path.GetFileNameWithoutExtension(GetProjectFileName()), Path.GetDirectoryName(_projectFile), VariableInfo);
            SetDirty();
            Save();
            return (IsDirty);
        }

        #endregion

        #region Methods

        public bool GetDirtyStatus()
        {
            return (IsDirty);
        }

        #endregion

        #region Properties
        /// <summary>
        /// A change here sets only the metadata flag, so the project is still written on Save
        /// without being reported as dirty.
        /// </summary>
        public string UILocation { get { return Parameters.UILocation; }
            set
            {
                if (Parameters.UILocation != value)
                {
                    Parameters.UILocation = value;
                    _isMetaDirty = true;
                }
            }
        }

        public IData DataInfo => Parameters.HBRegData;

        public IDemographicData DemographicData => Parameters.DemographicData;

        public IVariableInfo VariableInfo => Parameters.VariableTable;

        public ITaskListInfo TaskListInfo => Parameters.HBRegData;

        /// <summary>
        /// The setter marks the project dirty only when the value actually changes.
        /// </summary>
        public bool UseRespondentFilter
        {
            get { return Parameters.RespondentFilterList.Enabled; }
            set
            {
                if (Parameters.RespondentFilterList.Enabled != value)
                {
                    Parameters.RespondentFilterList.Enabled = value;
                    SetDirty();
                }
            }
        }

        public IRespondentFilterInfo RespondentFilterInfo => Parameters.RespondentFilterList;

        public IModelManager ModelManager => Parameters.ModelManager;

        public IUtilityManager UtilityManager => _utilityManager;

        #endregion

        #region Methods
        
        /// <summary>
        /// Errors are gathered from the data, demographics, variable table, respondent filter and
        /// model manager, in that order. The model manager also receives the variable table under
        /// the key "VariableInfo". An unsaved-project warning is added last, and only for IsDirty,
        /// not for a pending UI-location change.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            ErrorQueryResultList queryResult = new ErrorQueryResultList();

            // Collect errors from the children...
            queryResult.AddRange(((ISupportErrorQueries)Parameters.HBRegData).QueryErrors());
            queryResult.AddRange(((ISupportErrorQueries)Parameters.DemographicData).QueryErrors());
            queryResult.AddRange(((ISupportErrorQueries)Parameters.VariableTable).QueryErrors());
            queryResult.AddRange(((ISupportErrorQueries)Parameters.RespondentFilterList).QueryErrors());
            queryResult.AddRange(((ISupportErrorQueries)Parameters.ModelManager).QueryErrors(new Dictionary<string, object> {
                                                                                              { nameof(VariableInfo), Parameters.VariableTable }
                                                                                          }));

            // Now warn the user if the project hasn't been saved...
            if (IsDirty)
            {
                queryResult.Add(ErrorQueryResultType.Warning, "The project has not been saved.");
            }
            
            return queryResult;
        }

        public event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Raises DirtyChanged on every call, even when the project was already dirty, and the
        /// event always reports Dirty.
        /// </summary>
        public void SetDirty()
        {
            if (!InitializingUI)
            {
                IsDirty = true;
                DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty); ;
            }
        }
        /// <summary>
        /// Not guarded by InitializingUI; it always clears the flag and raises a NotDirty event.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);;
        }

        /// <summary>
        /// Only dirty notifications from the parameters are passed on. A child reporting not-dirty
        /// never clears the project, which is cleared only by Load and Save.
        /// </summary>
        private void Parameter_DirtyChanged(object sender, DirtyEventArgs e)
        {
            if (e.IsDirty)
            {
                SetDirty();
            }
        }

        #endregion

        #region ICovariateInfoProvider Implementation

        public ICovariateInfoProvider CovariateInfoProvider => this;

        public bool IsCovariateDataAvailable => DemographicData.IsDemographicDataAvailable;    

        /// <summary>
        /// Returns null when there is no demographic data, and throws when labels or category
        /// counts are missing or their counts differ. A negative count marks an integer covariate;
        /// any other count is categorical with that many categories. For example, labels
        /// {"Age","Region"} with counts {-1,4} give Age as Integer and Region as Categorical with 4
        /// categories, both with Include set to false.
        /// </summary>
        public IEnumerable<CovariateVariableInfo> Covariates
        {
            get
            {
                if (DemographicData.IsDemographicDataAvailable)
                {
                    string[] astrLabels = DemographicData.DemographicLabels.ToArray();
                    int[] aiCategories = DemographicData.DemographicCategories.ToArray();

                    if (astrLabels.Length == 0 || aiCategories.Length == 0)
                        throw new Exception("Could not find any variables in the demographic file.  The file may be corrupt for formatted for another region.");
                    if (aiCategories.Length != astrLabels.Length)
                        throw new Exception("The number of variable labels does not match the number of variables in the categories list.");

                    if (astrLabels.Length > 0)
                    {
                        CovariateVariableInfo[] aCovariateInfos = new CovariateVariableInfo[astrLabels.Length];
                        for (int nLoop = 0; nLoop < astrLabels.Length; ++nLoop)
                        {
                            aCovariateInfos[nLoop] = new CovariateVariableInfo { Label = astrLabels[nLoop], Include = false };

                            if (aiCategories[nLoop] < 0)
                            {
                                aCovariateInfos[nLoop].Type = VariableType.Integer;
                            }
                            else
                            {
                                aCovariateInfos[nLoop].Type = VariableType.Categorical;
                                aCovariateInfos[nLoop].CategoryCount = aiCategories[nLoop];
                            }
                        }
                        return aCovariateInfos;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Add skips a handler already in the invocation list, so each delegate is subscribed at
        /// most once; remove passes straight through.
        /// </summary>
        public event EventHandler CovariateDataChanged
        {
            add
            {
                if (eventCovariatesChanged == null || !((eventCovariatesChanged?.GetInvocationList().Contains(value)) ?? false))
                {
                    eventCovariatesChanged += value;
                }
            }
            remove
            {
                eventCovariatesChanged -= value;
            }
        }
        private event EventHandler eventCovariatesChanged;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Keeps the folder and base name, so "C:\data\survey.csv" becomes "C:\data\survey.hbreg".
        /// </summary>
        public static string CreateProjectFileName(string strDataFile)
        {
            return Path.ChangeExtension(strDataFile, ProjectExtension);
        }

        /// <summary>
        /// The project file name comes from the data file, and the import runs before the
        /// demographics file is set, because the import creates the Parameters that hold it. The
        /// new project is not written and stays dirty. Import exceptions reach the caller.
        /// </summary>
        public static IHBRegProject Create(string strDataFile, string strDemographicsFile, IStatus status, IUserInteraction userInteraction, IApplicationSettings appSettings)
        {
            HBRegProject project = new HBRegProject();
            project._projectFile = HBRegProject.CreateProjectFileName(strDataFile);
            project.Parameters = CSVImport.Import(strDataFile, status, userInteraction, appSettings);
            project.DemographicData.DemographicsFile = strDemographicsFile;
            project._utilityManager = new UtilityManager(Path.GetFileNameWithoutExtension(project.GetProjectFileName()), Path.GetDirectoryName(project._projectFile), project.VariableInfo);

            ConnectProjectHooks(ref project, appSettings);

            return project;
        }

        /// <summary>
        /// Returns null when the file's root element does not match. Read or parse errors from Load
        /// reach the caller.
        /// </summary>
        public static IHBRegProject OpenProject(string strProjectFile, IStatus status, IUserInteraction userInteraction, IApplicationSettings appSettings)
        {
            // File must be in new format
            HBRegProject project = new HBRegProject();
            if (!project.Load(strProjectFile, userInteraction))
                return null;

            project._utilityManager = new UtilityManager(Path.GetFileNameWithoutExtension(project.GetProjectFileName()), Path.GetDirectoryName(project._projectFile), project.VariableInfo);

            ConnectProjectHooks(ref project, appSettings);

            return project;

        }

        /// <summary>
        /// Links the parameters' dirty events to Parameter_DirtyChanged so that edits inside the
        /// parameters mark the whole project dirty.
        /// </summary>
        private static void ConnectProjectHooks(ref HBRegProject project, IApplicationSettings appSettings)
        {
            if (project != null)
            {
                project.Parameters.ConnectHooks(appSettings, project.Parameter_DirtyChanged);
            }
        }
        #endregion
    }
}
