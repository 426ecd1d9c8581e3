/*
 * Holds one latent class project: choice data, demographics, attribute model, constraints,
 * filters, weights and numeric estimation settings, all kept in Parameters. CreateProject builds
 * Parameters from a data file by reading its task list and attributes, while OpenProject
 * deserializes them from the project XML. Both then call ConnectProjectHooks, which relays the
 * child objects' dirty events into SetDirty and passes the application settings down. Each setter
 * goes through a Set overload that marks the project dirty only when the value changes. Save
 * writes a serializable copy with paths relative to the project file, and QueryErrors gathers the
 * children's errors plus range and consistency checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using BRASATEC.Files.Writers.Conjoint.LegacyVal;
using Prism.Events;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// A latent class project: choice data, attributes and estimation settings, saved as XML. Every
    /// setting change goes through SetDirty, so the UI can ask before edits are lost.
    /// </summary>
    public class LClassProject : ILClassProject
    {
        private const string ProjectExtension = ".lclass";
        public const string ProjectFilter = "Latent Class Project (*.lclass)|*.lclass||";

        /// <summary>The attribute codings a latent class project offers.</summary>
        public static readonly AttributeCodingMethod[] AvailableAttributeCodings =
        {
            AttributeCodingMethod.PartWorth,
            AttributeCodingMethod.Linear,
            AttributeCodingMethod.Exclude
        };

        /// <summary>
        /// Full path of the .lclass file; Load, Save, GetProjectPath and CreateVALFile all derive
        /// their paths from it.
        /// </summary>
        private string _projectFile = string.Empty;
        /// <summary>
        /// While this is true, SetDirty returns at once; only UIInitialize sets it.
        /// </summary>
        private bool _uiInitialize;
        /// <summary>
        /// Also serves as the second fallback for Culture when the data object carries no culture.
        /// </summary>
        private IApplicationSettings _appsettings;

        /// <summary>
        /// Only CreateProject and OpenProject call this, and Parameters stays null until they
        /// assign it.
        /// </summary>
        private LClassProject(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            // Without an aggregator, attribute edits reported through these events do not mark the
            // project dirty.
            if (EventAggregator != null)
            {
                // Each of the five attribute edit events marks the project dirty, without looking
                // at any payload.
                EventAggregator.GetEvent<AttributeLabelChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeCodingMethodChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeLevelLabelChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeLevelValueChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeInteractionChangedEvent>().Subscribe(() => SetDirty());
            }
        }

        /// <summary>
        /// CreateProject or Load replaces this as a whole; it is never merged.
        /// </summary>
        public LClassProjectParams Parameters { get; private set; }

        public IEventAggregator EventAggregator { get; }

        /// <summary>
        /// Starts true, so a project built from a data file counts as unsaved until its first Save.
        /// </summary>
        public bool IsDirty { get; private set; } = true;

        #region Create and open
        /// <summary>
        /// Example: "C:\study\data.cho" gives "C:\study\data.lclass", so the project sits beside
        /// its data file.
        /// </summary>
        public static string CreateProjectFileName(string dataFile) => Path.ChangeExtension(dataFile, ProjectExtension);

        /// <summary>A new, unsaved project beside the data file, with the data's attributes and task list.</summary>
        public static ILClassProject CreateProject(DataFileTypes type, string dataFile, string responseFile, CbcChoiceTaskNoneOption none, CbcChoiceTaskResponseType response,
            IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            // Parameters must exist before anything below, since the data object and every later
            // step read it.
            var project = new LClassProject(eventAggregator) { _projectFile = CreateProjectFileName(dataFile), Parameters = new LClassProjectParams() };
            var data = project.Parameters.CBCData;
            data.ApplicationSettings = appsettings;
            // With null appsettings the culture stays null, and Culture falls back further.
            data.CurrentCulture = appsettings?.CurrentCulture;
            data.SetFileType(type);
            data.SetRespondentFile(responseFile ?? string.Empty);
            // Only dual CSV data takes the None option and response type from the caller; other
            // formats ignore both arguments.
            if (type == DataFileTypes.DualCsv)
            {
                data.SetNoneOption(none);
                data.SetResponseType(response);
            }
            data.SetDataFile(dataFile);
            // Both builders read data.DataFile according to the file type set above. The attribute
            // build calls SetDirty, which only repeats the initial dirty state because no listener
            // is connected yet.
            project.BuildTaskList();
            project.BuildAttributesFromDataFile();
            // Hooks are connected last, so the set-up steps above raise no relayed child events.
            ConnectProjectHooks(project, appsettings);
            return project;
        }

        public static ILClassProject OpenProject(string projectFile, IUserInteraction userInteraction, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new LClassProject(eventAggregator) { _projectFile = projectFile };
            // Errors from opening or parsing the file are not caught here and reach the caller.
            project.Load();
            ConnectProjectHooks(project, appsettings);
            return project;
        }

        private void Load()
        {
            // Save uses the same type and default namespace, so a written file reads back with
            // this serializer.
            var serializer = new XmlSerializer(typeof(LClassProjectParams_v4_8_0), "LClassProject");
            // With DtdProcessing.Prohibit, a file that contains a DTD makes reading throw an
            // XmlException.
            using (var reader = new XmlTextReader(_projectFile) { DtdProcessing = DtdProcessing.Prohibit })
                Parameters = ((LClassProjectParams_v4_8_0)serializer.Deserialize(reader)).ToProjectParams();
            // Paths are stored relative to the project file.
            Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);
            Parameters.CBCData.RespondentFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.RespondentFile);
            Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
            // The loaded state equals the saved file, so the project starts clean.
            ClearDirty();
        }

        private static void ConnectProjectHooks(LClassProject project, IApplicationSettings appsettings)
        {
            var p = project.Parameters;
            p.CBCData.DirtyChanged += project.Parameter_DirtyChanged;
            p.DemographicData.DirtyChanged += project.Parameter_DirtyChanged;
            // Links the demographics to the choice data object before the settings are passed
            // down.
            p.DemographicData.Initialize(p.CBCData);
            p.ConstraintList.DirtyChanged += project.Parameter_DirtyChanged;
            p.RespondentFilterList.DirtyChanged += project.Parameter_DirtyChanged;
            p.RespondentWeights.DirtyChanged += project.Parameter_DirtyChanged;
            // This goes through the ApplicationSettings setter, which also hands the settings to
            // the data and demographics objects; Parameters must already be set, or the setter
            // throws a NullReferenceException.
            project.ApplicationSettings = appsettings;
        }

        private void BuildTaskList()
        {
            var data = Parameters.CBCData;
            // Any file type other than the two named cases is read as dual CSV.
            switch (data.GetFileType())
            {
                case DataFileTypes.LegacyCho:
                    data.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromLegacyChoice(data.DataFile).ToArray();
                    break;
                case DataFileTypes.SingleCsv:
                    data.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromSingleCsv(data.DataFile, Culture).ToArray();
                    break;
                default:
                    data.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromDualCsv(data.DataFile, Culture);
                    break;
            }
        }

        /// <summary>
        /// Example: with no culture on the data and no application settings, the thread's current
        /// culture is used.
        /// </summary>
        private System.Globalization.CultureInfo Culture => Parameters.CBCData.CurrentCulture ?? _appsettings?.CurrentCulture ?? System.Globalization.CultureInfo.CurrentCulture;
        #endregion

        #region ILClassProject
        public void UIInitialize(bool bInitialize)
        {
            _uiInitialize = bInitialize;
        }

        /// <summary>Attributes (level counts, labels, codings) as the data file shows them; other codings become part-worth.</summary>
        public void BuildAttributesFromDataFile()
        {
            // These start null because the legacy choice reader fills only levels and codings,
            // which leaves labels null for the model; the single CSV reader also takes them by
            // ref.
            int[] levels = null;
            AttributeCodingMethod[] codings = null;
            string[] labels = null;
            var data = Parameters.CBCData;
            switch (data.GetFileType())
            {
                case DataFileTypes.LegacyCho:
                    LegacyChoiceFileReader.BuildAttributeTable(data.DataFile, out levels, out codings);
                    break;
                case DataFileTypes.SingleCsv:
                    CsvChoiceFile.BuildAttributeTable(data.DataFile, Culture, ref levels, ref codings, ref labels);
                    break;
                default:
                    DualCsvChoiceFile.BuildAttributeTable(data.DataFile, Culture, out levels, out codings, out labels);
                    break;
            }
            // Any coding outside AvailableAttributeCodings becomes PartWorth, and a null codings
            // array stays null.
            codings = codings?.Select(c => AvailableAttributeCodings.Contains(c) ? c : AttributeCodingMethod.PartWorth).ToArray();
            // A fresh model replaces the old one, so earlier label and coding edits are lost.
            Parameters.AttributeModel = new AttributeModel(levels, labels, codings);
            SetDirty();
        }

        public ICBCData DataInfo => Parameters.CBCData;
        public IDemographicData DemographicData => Parameters.DemographicData;
        public ICbcChoiceTaskListItemList TaskListInfo => Parameters.CBCData.TaskListInfo;
        public IAttributeModel AttributeInfo => Parameters.AttributeModel;
        public IConstraintInfo ConstraintInfo => Parameters.ConstraintList;
        public IRespondentFilterInfo RespondentFilterInfo => Parameters.RespondentFilterList;
        public IRespondentWeightInfo RespondentWeightInfo => Parameters.RespondentWeights;
        #endregion

        #region IProject
        public string GetProjectFileName() => _projectFile;

        public string GetProjectPath() => Path.GetDirectoryName(_projectFile);

        public string GetNotes() => Parameters.Notes;

        public bool SetNotes(string notes)
        {
            // Null and empty notes compare as different, so changing null to "" still marks the
            // project dirty.
            if (string.Compare(Parameters.Notes, notes) != 0)
            {
                Parameters.Notes = notes;
                SetDirty();
            }
            // Returns the project's overall flag, which can be true even when the notes did not
            // change.
            return IsDirty;
        }

        /// <summary>False when the user declines to save, null on cancel, true when saved or nothing needed saving.</summary>
        public bool? Save(IUserInteraction userInteraction = null)
        {
            // A clean project is neither prompted for nor written.
            if (!IsDirty)
                return true;
            // Without a userInteraction, the project is written without asking.
            if (userInteraction != null)
            {
                var result = userInteraction.Present($"The project '{_projectFile}' has changed.  Would you like to save your changes?", "Save Project", UserInteractionOption.YesNoCancel, UserInteractionIcon.None);
                if (result == UserInteractionResult.No)
                    return false;
                if (result == UserInteractionResult.Cancel)
                    return null;
            }
            // Relative paths are set on the returned serializable object, so Parameters keeps the
            // absolute paths for the running session.
            var saved = Parameters.ToSerializableParams();
            saved.CBCData.DataFile = PathHelpers.ToRelativePath(_projectFile, saved.CBCData.DataFile);
            saved.CBCData.RespondentFile = PathHelpers.ToRelativePath(_projectFile, saved.CBCData.RespondentFile);
            saved.DemographicsFile = PathHelpers.ToRelativePath(_projectFile, saved.DemographicsFile);
            var serializer = new XmlSerializer(typeof(LClassProjectParams_v4_8_0), "LClassProject");
            // The writer overwrites the file; if writing throws, ClearDirty is skipped and the
            // project stays dirty.
            using (var writer = new XmlTextWriter(_projectFile, Encoding.UTF8) { Formatting = Formatting.Indented })
                serializer.Serialize(writer, saved);
            ClearDirty();
            return true;
        }

        public bool SaveAs(string newProjectFile)
        {
            _projectFile = newProjectFile;
            // Forcing the dirty flag makes Save write to the new path even if nothing changed;
            // with no userInteraction it does not prompt.
            SetDirty();
            Save();
            // After a successful write IsDirty is false, so this returns false on success.
            return IsDirty;
        }
        #endregion

        #region IEstimationSettings
        private void Set<T>(ref T field, T value)
        {
            // Static object.Equals handles null on either side; an equal value leaves the flag
            // alone and raises no event.
            if (!Equals(field, value))
            {
                field = value;
                SetDirty();
            }
        }

        private void Set(RangeSetting<int> setting, int value)
        {
            // The value is stored without a range check; QueryErrors reports any value the
            // setting's IsValid rejects.
            if (setting.Value != value)
            {
                setting.Value = value;
                SetDirty();
            }
        }

        private void Set(RangeSetting<double> setting, double value)
        {
            // The comparison is exact, so any difference in the double marks the project dirty.
            if (setting.Value != value)
            {
                setting.Value = value;
                SetDirty();
            }
        }

        private void Set(BooleanSetting setting, bool value)
        {
            if (setting.Value != value)
            {
                setting.Value = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Copies a setting's default, minimum and maximum into the caller's variables; for
        /// MinGroups that gives 2, 1 and 30.
        /// </summary>
        private static void Defaults<T>(RangeSetting<T> setting, ref T value, ref T min, ref T max) where T : IComparable<T>
        {
            value = setting.Default;
            min = setting.Min;
            max = setting.Max;
        }

        /// <summary>
        /// Each setting pairs a property, which reads the value and changes it through Set, with a
        /// Get...Default method that reports its default and range.
        /// </summary>
        public int MinGroups { get => Parameters.MinGroups; set => Set(Parameters.MinGroups, value); }
        public void GetMinGroupsDefault(ref int iDefault, ref int iMin, ref int iMax) => Defaults(Parameters.MinGroups, ref iDefault, ref iMin, ref iMax);
        public int MaxGroups { get => Parameters.MaxGroups; set => Set(Parameters.MaxGroups, value); }
        public void GetMaxGroupsDefault(ref int iDefault, ref int iMin, ref int iMax) => Defaults(Parameters.MaxGroups, ref iDefault, ref iMin, ref iMax);
        public int NumReplications { get => Parameters.NumReplications; set => Set(Parameters.NumReplications, value); }
        public void GetNumReplicationsDefault(ref int iDefault, ref int iMin, ref int iMax) => Defaults(Parameters.NumReplications, ref iDefault, ref iMin, ref iMax);
        public int MaxIterations { get => Parameters.MaxIterations; set => Set(Parameters.MaxIterations, value); }
        public void GetMaxIterationsDefault(ref int iDefault, ref int iMin, ref int iMax) => Defaults(Parameters.MaxIterations, ref iDefault, ref iMin, ref iMax);
        public double ConvergenceLimit { get => Parameters.ConvergenceLimit; set => Set(Parameters.ConvergenceLimit, value); }
        public void GetConvergenceLimitDefault(ref double dDefault, ref double dMin, ref double dMax) => Defaults(Parameters.ConvergenceLimit, ref dDefault, ref dMin, ref dMax);
        public double TaskWeight { get => Parameters.TaskWeight; set => Set(Parameters.TaskWeight, value); }
        public void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax) => Defaults(Parameters.TaskWeight, ref dDefault, ref dMin, ref dMax);
        public bool EstimateNone { get => Parameters.EstimateNone; set => Set(Parameters.EstimateNone, value); }
        public bool GetEstimateNoneDefault() => Parameters.EstimateNone.Default;
        /// <summary>
        /// BestWorstTaskType is a plain field, so it goes through the generic Set by ref.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType { get => Parameters.BestWorstTaskType; set => Set(ref Parameters.BestWorstTaskType, value); }
        public CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault() => CbcBestWorstBuildOptions.BestAndWorst;

        /// <summary>The constraint list's own enabled flag, so the engine and the list agree.</summary>
        public bool UseConstraints { get => Parameters.ConstraintList.Enabled; set => Parameters.ConstraintList.Enabled = value; }
        /// <summary>
        /// Constraints default to off. UseConstraints writes the list's flag without calling
        /// SetDirty, so the project turns dirty only if the list raises its own DirtyChanged.
        /// </summary>
        public bool GetUseConstraintsDefault() => false;
        public bool UseScaleConstraints { get => Parameters.UseScaleConstraints; set => Set(Parameters.UseScaleConstraints, value); }
        public bool GetUseScaleConstraintsDefault() => Parameters.UseScaleConstraints.Default;

        /// <summary>The filter list's own enabled flag, which the estimation reads.</summary>
        public bool UseRespondentFilter { get => Parameters.RespondentFilterList.Enabled; set => Parameters.RespondentFilterList.Enabled = value; }
        /// <summary>
        /// The filter is off by default; like constraints, its setter relies on the filter list's
        /// own DirtyChanged.
        /// </summary>
        public bool GetUseRespondentFilterDefault() => false;
        public bool TabulateSolutions { get => Parameters.TabulateSolutions; set => Set(Parameters.TabulateSolutions, value); }
        public bool GetTabulateSolutionsDefault() => Parameters.TabulateSolutions.Default;
        public bool DisplayRescaledUtils { get => Parameters.DisplayRescaledUtils; set => Set(Parameters.DisplayRescaledUtils, value); }
        public bool GetDisplayRescaledUtilsDefault() => Parameters.DisplayRescaledUtils.Default;
        public int RandomSeed { get => Parameters.RandomSeed; set => Set(Parameters.RandomSeed, value); }
        public void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax) => Defaults(Parameters.RandomSeed, ref iDefault, ref iMin, ref iMax);
        #endregion

        #region IExportLegacyFiles
        /// <summary>
        /// Writes the level values (VAL) file beside the project: level numbers for part-worth
        /// attributes, the smallest and largest value in the data for linear ones.
        /// </summary>
        public void CreateVALFile(IStatus status, IUserInteraction userInteraction)
        {
            var model = Parameters.AttributeModel;
            // The VAL file takes the project's folder and name with the extension changed, so
            // "study.lclass" becomes "study.val".
            var file = Path.ChangeExtension(_projectFile, ".val");
            try
            {
                status?.SetMessage("Creating VAL file, please wait...");
                // The start values are extremes, so the first data value replaces them. A linear
                // attribute that never occurs keeps double.MaxValue as its minimum and
                // double.MinValue as its maximum.
                var min = Enumerable.Repeat(double.MaxValue, model.Count).ToArray();
                var max = Enumerable.Repeat(double.MinValue, model.Count).ToArray();
                // The data file is read only if some attribute is linear; part-worth entries come
                // from level counts alone.
                if (Enumerable.Range(0, model.Count).Any(a => model.AttributeCodingMethods[a] == AttributeCodingMethod.Linear))
                {
                    DataInfo.OpenDataFile();
                    try
                    {
                        // Reads respondents until ReadNextRespondent returns null.
                        for (var r = DataInfo.ReadNextRespondent(); r != null; r = DataInfo.ReadNextRespondent())
                            foreach (var task in r.Tasks)
                                for (int c = 0; c < task.NumConcepts; c++)
                                    for (int a = 0; c != task.NoneConceptIndex && a < Math.Min(task.NumAttributes, model.Count); a++)
                                    {
                                        // The loop condition stops at once on the None concept, so
                                        // its values never count, and only the first
                                        // Math.Min(task.NumAttributes, model.Count) attributes are
                                        // scanned. Example: values 10, 20 and 15 give a minimum of
                                        // 10 and a maximum of 20.
                                        min[a] = Math.Min(min[a], task.Concepts[c][a]);
                                        max[a] = Math.Max(max[a], task.Concepts[c][a]);
                                    }
                    }
                    finally
                    {
                        // The file is closed even when reading throws, and the exception still
                        // reaches the catch below.
                        DataInfo.CloseDataFile();
                    }
                }
                // Excluded attributes get no entry, so the file lists only part-worth and linear
                // attributes, in model order.
                var included = Enumerable.Range(0, model.Count).Where(a => model.AttributeCodingMethods[a] != AttributeCodingMethod.Exclude).ToArray();
                // Part-worth attributes get level numbers 1 to Count, so three levels give 1, 2
                // and 3; linear ones get their observed minimum and maximum.
                LegacyLevelValuesFileWriter.Create(file, included.Select(a => model[a].Label).ToArray(), included.Select(a =>
                    model.AttributeCodingMethods[a] == AttributeCodingMethod.Linear ? new[] { min[a], max[a] } : Enumerable.Range(1, model[a].Count).Select(l => (double)l).ToArray()).ToArray());
                userInteraction?.Present($"The file '{file}' was written successfully.", "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
            catch (Exception e)
            {
                // Any failure, including one while reading data, is shown as a message instead of
                // being thrown.
                userInteraction?.Present("There was an error creating the VAL file: " + e.Message, "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            // Runs after both success and failure.
            status?.RestoreDefaultMessage();
        }
        #endregion

        #region IRequireApplicationSettings
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings
        {
            get => _appsettings;
            // Parameters must be set before this runs; the settings are pushed to the data and
            // demographics objects.
            set
            {
                _appsettings = value;
                Parameters.CBCData.ApplicationSettings = value;
                Parameters.DemographicData.ApplicationSettings = value;
            }
        }
        #endregion

        #region ISupportDirtyEvents
        public event DirtyEventHandler DirtyChanged;

        /// <summary>Changes made while the UI fills its controls are not recorded.</summary>
        public void SetDirty()
        {
            // While the UI fills its controls, writes through the setters still change values but
            // leave IsDirty and the listeners untouched.
            if (_uiInitialize)
                return;
            IsDirty = true;
            // Raised on every call, even when the project is already dirty.
            DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        public void ClearDirty()
        {
            // Unlike SetDirty, this is not gated by _uiInitialize.
            IsDirty = false;
            DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }

        private void Parameter_DirtyChanged(object sender, DirtyEventArgs e)
        {
            // A child turning clean does not clear the project; only Save or Load does.
            if (e.IsDirty)
                SetDirty();
        }
        #endregion

        #region ISupportErrorQueries
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var p = Parameters;
            var list = new ErrorQueryResultList();
            // Results come in this order: data, demographics, attribute model, attribute-wide
            // checks, setting ranges, filters, constraints, and the unsaved note last.
            list.AddRange(p.CBCData.QueryErrors());
            list.AddRange(p.DemographicData.QueryErrors());
            list.AddRange(p.AttributeModel.QueryErrors());
            // All returns true on an empty sequence, so a model with no attributes also gets this
            // error.
            if (p.AttributeModel.AttributeCodingMethods.All(c => c.Value == AttributeCodingMethod.Exclude))
                list.Add(ErrorQueryResultType.Error, "All attributes are set to 'Excluded'.");
            // Keys are zero-based, so key 0 is reported as Attribute 1.
            foreach (var c in p.AttributeModel.AttributeCodingMethods.Where(c => !AvailableAttributeCodings.Contains(c.Value)))
                list.Add(ErrorQueryResultType.Error, $"Error: Attribute {c.Key + 1} has a coding a latent class project does not offer.");
            // Each failing range check adds its own error, and a valid value adds nothing.
            Range(list, p.MinGroups, "Minimum number of groups");
            Range(list, p.MaxGroups, "Maximum number of groups");
            Range(list, p.NumReplications, "Number of replications for each solution");
            Range(list, p.MaxIterations, "Maximum number of iterations");
            Range(list, p.ConvergenceLimit, "Convergence limit for log likelihood");
            Range(list, p.TaskWeight, "Total task weight for constant sum data");
            Range(list, p.RandomSeed, "Random number seed");
            // This is checked apart from the ranges: a minimum of 6 and a maximum of 5 are both
            // within 1 to 30 but still fail here.
            if (p.MinGroups.Value > p.MaxGroups.Value)
                list.Add(ErrorQueryResultType.Error, "Error: The minimum number of groups must not exceed the maximum number of groups.");
            list.AddRange(p.RespondentFilterList.QueryErrors());
            list.AddRange(p.ConstraintList.QueryErrors());
            // An enabled list with no constraints is only a warning, not an error.
            if (p.ConstraintList.Enabled && p.ConstraintList.ConstraintCount == 0)
                list.Add(ErrorQueryResultType.Warning, "Warning: Constraints are enabled, but will be ignored because none are defined.");
            if (IsDirty)
                list.Add(ErrorQueryResultType.Note, "The project has not been saved.");
            return list;
        }

        private static void Range<T>(ErrorQueryResultList list, RangeSetting<T> setting, string name) where T : IComparable<T>
        {
            // The message shows the name, value, minimum and maximum, for example the seed's range
            // of 0 to 10000.
            if (!setting.IsValid)
                list.Add(ErrorQueryResultType.Error, $"Error: The '{name}' ({setting.Value}) must be between {setting.Min} and {setting.Max}.");
        }
        #endregion
    }
}
