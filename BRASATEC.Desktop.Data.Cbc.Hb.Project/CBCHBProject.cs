/*
 * Holds one CBC/HB estimation project: a parameter object read from or written to XML, wrapped in
 * settings properties that mark the project dirty whenever a value actually changes. Static
 * factories build a project from a legacy choice file, a single CSV, or a design and response CSV
 * pair, or open a saved project file. Each path then runs ConnectProjectHooks so that child
 * objects report their changes and share the application settings. QueryErrors checks each setting
 * alone and against the attribute model, and EstimateProject stops at the first Error it returns.
 * Estimation then streams respondents into a temporary build file, writes a text report, can reuse
 * restart data, and hands the build file and a binary settings buffer to a COM estimation engine.
 */
using Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using Interop.Legacy.CoUtilGraph;
using Interop.Legacy.BRASATECUnlockModule;
using Prism.Events;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using BRASATEC.Shared.MemoryFile;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Only the static factories and OpenProject create instances, because the constructor is
    /// private. Most members dereference Parameters, so they need a project that has been created
    /// or loaded. Dirty state is kept in IsDirty and reported through DirtyChanged.
    /// </summary>
    public class CBCHBProject : ICBCHBProject, IProject, ISupportErrorQueries, IEstimationSettings, IExportLegacyFiles, IRequireApplicationSettings, ISupportDirtyEvents
    {
        #region XML Serialization Info
        /// <summary>
        /// CreateProjectFileName swaps a data file's extension for this one, so "study.cho" becomes
        /// "study.cbchb" in the same folder.
        /// </summary>
        [XmlIgnore]
        public const string ProjectExtension = ".cbchb";

        /// <summary>
        /// Dialog filter in description|pattern form, listing only files with the project
        /// extension.
        /// </summary>
        [XmlIgnore]
        public const string ProjectFilter = "CBC/HB Project (*.cbchb)|*.cbchb||";
        #endregion XML Serialization Info

        #region Construction and Data
        /// <summary>
        /// All persisted project state lives here. Load replaces it with a new object before
        /// reading, and the factories assign it from an importer. It stays null on a bare
        /// constructed instance.
        /// </summary>
        public CBCHBProjectParams Parameters { get; private set; }

        /// <summary>
        /// May be null; EstimateProject opens projects with a null aggregator, so those projects
        /// get no attribute-event subscriptions.
        /// </summary>
        public IEventAggregator EventAggregator { get; private set; }

        /// <summary>
        /// Absolute path of the project file. Relative data and demographics paths in the XML are
        /// resolved against it on load and made relative to it on save, so SaveAs changes it before
        /// saving.
        /// </summary>
        private string _projectFile = string.Empty;

        /// <summary>
        /// Starts true, so a project made by a factory counts as unsaved until Save runs. Load
        /// clears it only for the current schema.
        /// </summary>
        public bool IsDirty { get; private set; } = true;

        /// <summary>
        /// Subscribes only when an aggregator is given. After that, every edit raised through these
        /// attribute events marks the project dirty through SetDirty, which honours the
        /// UI-initialization flag.
        /// </summary>
        private CBCHBProject(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;

            if (EventAggregator != null)
            {
                EventAggregator.GetEvent<AttributeLabelChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeVariableTypeChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeRankOrderChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeIsPriceChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeCodingMethodChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeLevelLabelChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeLevelValueChangedEvent>().Subscribe(() => SetDirty());
                EventAggregator.GetEvent<AttributeInteractionChangedEvent>().Subscribe(() => SetDirty());
            }
        }

        /// <summary>
        /// Points the project at the file, resets Parameters, and then picks a deserializer by the
        /// name of the XML root element. It returns true for any recognised schema and false
        /// otherwise. Parse and I/O errors are not caught here, so they reach the caller.
        /// </summary>
        protected bool Load(string strProjectFile, IUserInteraction request)
        {
            _projectFile = strProjectFile;
            Parameters = new CBCHBProjectParams();

            // The whole document is parsed once here only to find the root element name. The
            // matching branch then reads the file again by path with a serializer.
            var doc = new XmlDocument();
            doc.Load(_projectFile);

            // The root element's name selects the schema version. An unrecognised name leaves
            // Parameters empty and returns false.
            var projectType = doc.LastChild.Name;

            // CBCHBProjectParams_v5_6_0 is the type Save writes, so only this branch leaves the
            // project clean after loading.
            if (projectType == typeof(CBCHBProjectParams_v5_6_0).Name)
            {
                // The default namespace "CBCHBProject" must match the one Save uses, or
                // deserialization will not match the written elements.
                var s = new XmlSerializer(typeof(CBCHBProjectParams_v5_6_0), "CBCHBProject");
                // GetProjectFileName returns _projectFile, which was set at the top of Load, so
                // this reads the same file that was just parsed.
                var r = new XmlTextReader(GetProjectFileName());
                var p = s.Deserialize(r) as CBCHBProjectParams_v5_6_0;
                r.Close();

                // The versioned serializable object is turned into the in-memory parameter type
                // that the rest of the class uses.
                Parameters = p.ToProjectParams();

                // Save stores the data file path relative to the project file, so it is turned
                // back into an absolute path against _projectFile here.
                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                // The demographics file is optional, so an empty value is left as it is and is not
                // turned into a path.
                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                // A current-format file matches what is on disk, so the project starts clean and
                // no save prompt appears until something changes.
                ClearDirty();
            }
            else if (projectType == typeof(CBCHBProjectParams_v5_5_0).Name)
            {
                // The notice is shown only when a request object is given, so silent callers such
                // as estimation open older projects without a prompt.
                request?.Present("This project was created using an earlier version of CBC/HB v5.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information);

                // Each older schema has its own serializable type with its own ToProjectParams
                // conversion. Apart from the notice and the dirty state, the steps are the same as
                // in the current-format branch.
                var s = new XmlSerializer(typeof(CBCHBProjectParams_v5_5_0), "CBCHBProject");
                var r = new XmlTextReader(GetProjectFileName());
                var p = s.Deserialize(r) as CBCHBProjectParams_v5_5_0;
                r.Close();

                Parameters = p.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                // Older formats stay dirty, so the next Save writes them out in the v5_6_0 schema.
                // A new instance has _uiInitialize false, so this call does take effect.
                SetDirty();
            }
            else if (projectType == typeof(CBCHBProjectParams_v5_4_0).Name)
            {
                // Same upgrade path as v5_5_0: show the notice, deserialize with the v5_4_0 type,
                // make paths absolute, and leave the project dirty.
                request?.Present("This project was created using an earlier version of CBC/HB v5.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information);

                var s = new XmlSerializer(typeof(CBCHBProjectParams_v5_4_0), "CBCHBProject");
                var r = new XmlTextReader(GetProjectFileName());
                var p = s.Deserialize(r) as CBCHBProjectParams_v5_4_0;
                r.Close();

                Parameters = p.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }
            else if (projectType == typeof(CBCHBProjectParams_v5_0_0).Name)
            {
                // Same upgrade path for the v5_0_0 schema. The project is marked dirty so that
                // saving converts it.
                request?.Present("This project was created using an earlier version of CBC/HB v5.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information);

                var s = new XmlSerializer(typeof(CBCHBProjectParams_v5_0_0), "CBCHBProject");
                var r = new XmlTextReader(GetProjectFileName());
                var p = s.Deserialize(r) as CBCHBProjectParams_v5_0_0;
                r.Close();

                Parameters = p.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }
            else if (projectType == typeof(CBCHBProjectParams_v4_0_0).Name)
            {
                // The v4 notice has different wording, but the handling matches the v5 upgrades:
                // convert, make the paths absolute, and mark dirty.
                request?.Present("This project was created using CBC/HB v4.  The project can be opened, however if saved within this version it will be upgraded and will not open in v4.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information);

                var s = new XmlSerializer(typeof(CBCHBProjectParams_v4_0_0), "CBCHBProject");
                var r = new XmlTextReader(GetProjectFileName());
                var p = s.Deserialize(r) as CBCHBProjectParams_v4_0_0;
                r.Close();

                Parameters = p.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }
            else
            {
                // For an unrecognised root name, _projectFile has already changed and Parameters
                // is a fresh, empty object. OpenProject returns null in this case and never uses
                // the instance.
                return false;
            }

            return true;
        }
        #endregion Construction and Data

        #region Implementation of IProject
        /// <summary>
        /// While true, SetDirty does nothing. ClearDirty does not check it.
        /// </summary>
        private bool _uiInitialize = false;

        /// <summary>
        /// Setting true before filling UI controls and false afterwards means setters called in
        /// between leave IsDirty and DirtyChanged untouched.
        /// </summary>
        public void UIInitialize(bool bInitialize)
        {
            _uiInitialize = bInitialize;
        }

        /// <summary>
        /// Replaces the attribute model with one rebuilt from the data file. The reader is chosen
        /// by file type, and each reader returns level counts and coding methods. Labels returned
        /// by the CSV readers are discarded. This method does not call SetDirty.
        /// </summary>
        public void BuildAttributesFromDataFile()
        {
            var aiLevelCounts = (int[])null;
            var aAttributeCodingMethods = (AttributeCodingMethod[])null;

            // For a file type that matches none of the three cases, both arrays stay null and are
            // passed to AttributeModel as they are.
            switch (Parameters.CBCData.GetFileType())
            {
                case DataFileTypes.DataFileLegacyCho:
                    LegacyChoiceFileReader.BuildAttributeTable(Parameters.CBCData.DataFile, out aiLevelCounts, out aAttributeCodingMethods);
                    break;

                case DataFileTypes.DataFileSingleCsv:
                    var aAttLabels = (string[])null;
                    // The single-CSV reader takes its arrays by ref and parses with the data's
                    // culture; the dual-CSV reader below returns them through out.
                    CsvChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.CurrentCulture, ref aiLevelCounts, ref aAttributeCodingMethods, ref aAttLabels);
                    break;

                case DataFileTypes.DataFileDualCsv:
                    var aAttLabels2 = (string[])null;
                    DualCsvChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.CurrentCulture, out aiLevelCounts, out aAttributeCodingMethods, out aAttLabels2);
                    break;
            }

            Parameters.AttributeModel = new AttributeModel(aiLevelCounts, aAttributeCodingMethods: aAttributeCodingMethods);
        }

        /// <summary>
        /// Builds the covariate list for the alpha matrix from the demographic labels and category
        /// counts. It runs when the demographics file exists or when the data is a legacy choice
        /// file, and returns early otherwise.
        /// </summary>
        public void BuildCovariatesFromDemographicData()
        {
            if (!File.Exists(DemographicData.DemographicsFile) && DataInfo.GetFileType() != DataFileTypes.DataFileLegacyCho)
            {
                return;
            }

            var astrVariables = DemographicData.DemographicLabels.ToArray();
            var aiCategories = DemographicData.DemographicCategories.ToArray();

            // Labels and categories are matched by index, so lists of different lengths are
            // rejected before any covariate is built.
            if (aiCategories.Length != astrVariables.Length)
            {
                throw new Exception("The number of variable labels does not match the number of variables in the categories list.");
            }

            // With no variables, the existing CovariateInfo is kept and not replaced by an empty
            // array.
            if (astrVariables.Length > 0)
            {
                var aCovariateVariables = new CovariateVariableInfo[astrVariables.Length];

                for (int i = 0; i < astrVariables.Length; i++)
                {
                    // Every covariate starts with Include false, so rebuilding the list clears any
                    // earlier selection.
                    aCovariateVariables[i] = new CovariateVariableInfo() { Label = astrVariables[i], Include = false };

                    // A negative category count marks a continuous variable, and zero or more
                    // marks a discrete one. For example, categories [-1, 3] give a continuous
                    // first covariate and a discrete second covariate with 3 categories.
                    if (aiCategories[i] < 0)
                    {
                        aCovariateVariables[i].Type = VariableType.Continuous;
                    }
                    else
                    {
                        aCovariateVariables[i].Type = VariableType.Discrete;
                        aCovariateVariables[i].CategoryCount = aiCategories[i];
                    }
                }

                AlphaMatrixInfo.CovariateInfo = aCovariateVariables;
            }
        }

        public string GetProjectFileName()
        {
            return _projectFile;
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
        /// The notes are replaced and the project marked dirty only when the text differs. Two null
        /// values compare as equal. The return value is IsDirty, which can be true from earlier
        /// edits even when the notes did not change.
        /// </summary>
        public bool SetNotes(string strNotes)
        {
            if (String.Compare(Parameters.Notes, strNotes) != 0)
            {
                Parameters.Notes = strNotes;

                SetDirty();
            }

            return IsDirty;
        }

        /// <summary>
        /// Returns true when there is nothing to save or the file was written, false when the user
        /// declines with No, and null when the user cancels. Without a userInteraction the project
        /// is saved with no prompt. The project is always written in the v5_6_0 schema.
        /// </summary>
        public bool? Save(IUserInteraction userInteraction = null)
        {
            if (IsDirty)
            {
                if (userInteraction != null)
                {
                    var result = userInteraction.Present($"The project '{_projectFile}' has changed.  Would you like to save your changes?", "Save Project", UserInteractionOption.YesNoCancel, UserInteractionIcon.None);

                    if (result == UserInteractionResult.No)
                    {
                        return false;
                    }
                    else if (result == UserInteractionResult.Cancel)
                    {
                        return null;
                    }
                }

                // The paths are made relative on the object returned by ToSerializableParams and
                // not on Parameters.CBCData itself, so the in-memory paths stay absolute.
                var paramstosave = Parameters.ToSerializableParams();

                paramstosave.CBCData.DataFile = PathHelpers.ToRelativePath(_projectFile, paramstosave.CBCData.DataFile);

                // An empty demographics path stays empty, which matches the check Load makes
                // before resolving it.
                if (!String.IsNullOrEmpty(paramstosave.DemographicData.DemographicsFile))
                {
                    paramstosave.DemographicData.DemographicsFile = PathHelpers.ToRelativePath(_projectFile, paramstosave.DemographicData.DemographicsFile);
                }

                // The serializer type and namespace must match the current-format branch in Load
                // so the file can be read back.
                var s = new XmlSerializer(typeof(CBCHBProjectParams_v5_6_0), "CBCHBProject");
                // The writer overwrites the project file in UTF-8 with indented XML.
                var w = new XmlTextWriter(GetProjectFileName(), Encoding.UTF8) { Formatting = Formatting.Indented };
                s.Serialize(w, paramstosave);
                w.Close();

                // The dirty flag is cleared only after serialization finishes, so an exception
                // while writing leaves the project dirty.
                ClearDirty();
            }

            return true;
        }

        /// <summary>
        /// The path is changed first so that Save computes relative paths against the new location.
        /// SetDirty forces a write even when nothing changed, and Save runs with no interaction, so
        /// there is no prompt. The return value is IsDirty, which is false once the file has been
        /// written. If _uiInitialize is true, SetDirty does nothing, and Save writes only if the
        /// project was already dirty.
        /// </summary>
        public bool SaveAs(string strNewProjectFile)
        {
            //Change project file name...
            _projectFile = strNewProjectFile;

            SetDirty();

            Save();

            return IsDirty;
        }
        #endregion Implementation of IProject

        #region Implementation of IProjectHooks
        /// <summary>
        /// Always returns an empty string, and the setter discards what it is given.
        /// </summary>
        public string UILocation
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }
        #endregion Implementation of IProjectHooks

        #region Implementation of ICBCHBProject
        /// <summary>
        /// These accessors hand out the Parameters sub-objects directly. Edits made through them
        /// are forwarded to SetDirty by the DirtyChanged hooks that ConnectProjectHooks attaches.
        /// </summary>
        public ICBCData DataInfo
        {
            get
            {
                return Parameters.CBCData;
            }
        }

        public IDemographicData DemographicData
        {
            get
            {
                return Parameters.DemographicData;
            }
        }

        public ICbcChoiceTaskListItemList TaskListInfo
        {
            get
            {
                return Parameters.CBCData.TaskListInfo;
            }
        }

        public IAttributeModel AttributeModel
        {
            get
            {
                return Parameters.AttributeModel;
            }
        }
        #endregion Implementation of ICBCHBProject

        #region Implementation of IEstimationSettings
        /// <summary>
        /// This pattern is shared by the ranged settings below: the getter converts the ranged
        /// parameter to its value, and the setter writes Value and marks the project dirty only
        /// when the value differs. Nothing is clamped here, so an out-of-range value is stored and
        /// then reported by QueryErrors.
        /// </summary>
        public int BurnInIterations
        {
            get
            {
                return Parameters.NumBurnInIterations;
            }
            set
            {
                if (value != Parameters.NumBurnInIterations)
                {
                    Parameters.NumBurnInIterations.Value = value;

                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Reports the default and the allowed bounds through the ref arguments; these are the same
        /// bounds IsValid is tested against in QueryErrors.
        /// </summary>
        public void GetBurnInIterationsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.NumBurnInIterations.Default;
            iMin = Parameters.NumBurnInIterations.Min;
            iMax = Parameters.NumBurnInIterations.Max;
        }

        public int SavedDraws
        {
            get
            {
                return Parameters.NumSavedDraws;
            }
            set
            {
                if (value != Parameters.NumSavedDraws)
                {
                    Parameters.NumSavedDraws.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetSavedDrawsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.NumSavedDraws.Default;
            iMin = Parameters.NumSavedDraws.Min;
            iMax = Parameters.NumSavedDraws.Max;
        }

        /// <summary>
        /// CompileEngineSettings sends this value only when SaveRandomDraws is true, and writes 1
        /// otherwise.
        /// </summary>
        public int SkipDraws
        {
            get
            {
                return Parameters.SkipDraw;
            }
            set
            {
                if (value != Parameters.SkipDraw)
                {
                    Parameters.SkipDraw.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetSkipDrawsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.SkipDraw.Default;
            iMin = Parameters.SkipDraw.Min;
            iMax = Parameters.SkipDraw.Max;
        }

        public int SkipGraph
        {
            get
            {
                return Parameters.SkipGraph;
            }
            set
            {
                if (value != Parameters.SkipGraph)
                {
                    Parameters.SkipGraph.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetSkipGraphDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.SkipGraph.Default;
            iMin = Parameters.SkipGraph.Min;
            iMax = Parameters.SkipGraph.Max;
        }

        public int SkipLog
        {
            get
            {
                return Parameters.SkipLog;
            }
            set
            {
                if (value != Parameters.SkipLog)
                {
                    Parameters.SkipLog.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetSkipLogDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.SkipLog.Default;
            iMin = Parameters.SkipLog.Min;
            iMax = Parameters.SkipLog.Max;
        }

        /// <summary>
        /// Also controls whether SkipDraws reaches the engine.
        /// </summary>
        public bool SaveRandomDraws
        {
            get
            {
                return Parameters.SaveDraws;
            }
            set
            {
                if (value != Parameters.SaveDraws)
                {
                    Parameters.SaveDraws.Value = value;

                    SetDirty();
                }
            }
        }

        public bool GetSaveRandomDrawsDefault()
        {
            return Parameters.SaveDraws.Default;
        }

        /// <summary>
        /// QueryErrors warns on any valid value other than exactly 1.0. CompileEngineSettings sends
        /// the weight only for probabilistic responses and sends 1.0 otherwise.
        /// </summary>
        public double TaskWeight
        {
            get
            {
                return Parameters.TaskWeight;
            }
            set
            {
                if (value != Parameters.TaskWeight)
                {
                    Parameters.TaskWeight.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax)
        {
            dDefault = Parameters.TaskWeight.Default;
            dMin = Parameters.TaskWeight.Min;
            dMax = Parameters.TaskWeight.Max;
        }

        /// <summary>
        /// When false, estimation adds RemoveNoneTask to the build options. When true and the data
        /// has a none option, one extra parameter is counted.
        /// </summary>
        public bool EstimateNone
        {
            get
            {
                return Parameters.EstimateNoneIfPresent;
            }
            set
            {
                if (value != Parameters.EstimateNoneIfPresent)
                {
                    Parameters.EstimateNoneIfPresent.Value = value;

                    SetDirty();
                }
            }
        }

        public bool GetEstimateNoneDefault()
        {
            return Parameters.EstimateNoneIfPresent.Default;
        }

        /// <summary>
        /// Not a ranged parameter, so the value is assigned directly. It matters only for
        /// best-worst data, where BestOnly and WorstOnly add a multiply-by-2 build option.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType
        {
            get
            {
                return Parameters.BestWorstTaskType;
            }
            set
            {
                if (value != Parameters.BestWorstTaskType)
                {
                    Parameters.BestWorstTaskType = value;

                    SetDirty();
                }
            }
        }

        public CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault()
        {
            return CbcBestWorstBuildOptions.BestAndWorst;
        }

        /// <summary>
        /// Stored as the Enabled flag of the constraint list. Constraints reach the engine only
        /// when this is true and at least one constraint exists.
        /// </summary>
        public bool UseConstraints
        {
            get
            {
                return Parameters.ConstraintList.Enabled;
            }
            set
            {
                if (value != Parameters.ConstraintList.Enabled)
                {
                    Parameters.ConstraintList.Enabled = value;

                    SetDirty();
                }
            }
        }

        public bool GetUseConstraintsDefault()
        {
            return false;
        }

        /// <summary>
        /// Stored as the filter list's Enabled flag, which gates both the filter report section and
        /// the per-respondent IsQualified test.
        /// </summary>
        public bool UseRespondentFilter
        {
            get
            {
                return Parameters.RespondentFilterList.Enabled;
            }
            set
            {
                if (value != Parameters.RespondentFilterList.Enabled)
                {
                    Parameters.RespondentFilterList.Enabled = value;

                    SetDirty();
                }
            }
        }

        public bool GetUseRespondentFilterDefault()
        {
            return false;
        }

        /// <summary>
        /// CompileEngineSettings writes ZeroCentered as 0 and EffectsCoding as 1, and the coded
        /// parameter count is computed from this value.
        /// </summary>
        public VariableCodingMethod VariableCoding
        {
            get
            {
                return Parameters.VariableCoding;
            }
            set
            {
                if (value != Parameters.VariableCoding)
                {
                    Parameters.VariableCoding = value;

                    SetDirty();
                }
            }
        }

        public VariableCodingMethod GetVariableCodingDefault()
        {
            return VariableCodingMethod.ZeroCentered;
        }

        public int PriorDegreesOfFreedom
        {
            get
            {
                return Parameters.PriorDegreesOfFreedom;
            }
            set
            {
                if (value != Parameters.PriorDegreesOfFreedom)
                {
                    Parameters.PriorDegreesOfFreedom.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetPriorDegreesOfFreedomDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.PriorDegreesOfFreedom.Default;
            iMin = Parameters.PriorDegreesOfFreedom.Min;
            iMax = Parameters.PriorDegreesOfFreedom.Max;
        }

        /// <summary>
        /// QueryErrors checks this range only while the prior covariance matrix is disabled.
        /// </summary>
        public double PriorVariance
        {
            get
            {
                return Parameters.PriorVariance;
            }
            set
            {
                if (value != Parameters.PriorVariance)
                {
                    Parameters.PriorVariance.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetPriorVarianceDefault(ref double dDefault, ref double dMin, ref double dMax)
        {
            dDefault = Parameters.PriorVariance.Default;
            dMin = Parameters.PriorVariance.Min;
            dMax = Parameters.PriorVariance.Max;
        }

        /// <summary>
        /// When enabled, the matrix size must equal the parameter count, and the whole matrix is
        /// written into the engine settings.
        /// </summary>
        public bool UsePriorCovarianceMatrix
        {
            get
            {
                return Parameters.PriorCovarianceMatrix.Enabled;
            }
            set
            {
                if (value != Parameters.PriorCovarianceMatrix.Enabled)
                {
                    Parameters.PriorCovarianceMatrix.Enabled = value;

                    SetDirty();
                }
            }
        }

        public bool GetUsePriorCovarianceMatrixDefault()
        {
            return false;
        }

        /// <summary>
        /// Checked against its range in QueryErrors and passed to the engine unchanged.
        /// </summary>
        public double TargetAcceptance
        {
            get
            {
                return Parameters.TargetAcceptance;
            }
            set
            {
                if (value != Parameters.TargetAcceptance)
                {
                    Parameters.TargetAcceptance.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetTargetAcceptanceDefault(ref double dDefault, ref double dMin, ref double dMax)
        {
            dDefault = Parameters.TargetAcceptance.Default;
            dMin = Parameters.TargetAcceptance.Min;
            dMax = Parameters.TargetAcceptance.Max;
        }

        /// <summary>
        /// Range-checked like the other ranged settings and written to the engine settings just
        /// after TargetAcceptance.
        /// </summary>
        public int RandomSeed
        {
            get
            {
                return Parameters.RandomSeed;
            }
            set
            {
                if (value != Parameters.RandomSeed)
                {
                    Parameters.RandomSeed.Value = value;

                    SetDirty();
                }
            }
        }

        public void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.RandomSeed.Default;
            iMin = Parameters.RandomSeed.Min;
            iMax = Parameters.RandomSeed.Max;
        }
        #endregion Implementation of IEstimationSettings

        #region Implementation of IEstimationSettingsHooks
        /// <summary>
        /// Exposes the constraint list that QueryErrors validates and CompileEngineSettings writes
        /// out.
        /// </summary>
        public IConstraintInfo ConstraintInfo
        {
            get
            {
                return Parameters.ConstraintList;
            }
        }

        public IRespondentFilterInfo RespondentFilterInfo
        {
            get
            {
                return Parameters.RespondentFilterList;
            }
        }

        public IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo
        {
            get
            {
                return Parameters.PriorCovarianceMatrix;
            }
        }

        /// <summary>
        /// Shared by covariate building, QueryErrors, the build-file writer and the engine
        /// settings. Its Type selects which alpha section is written.
        /// </summary>
        public IAlphaMatrixInfo AlphaMatrixInfo
        {
            get
            {
                return Parameters.AlphaMatrix;
            }
        }

        /// <summary>
        /// Needs a non-null status, because SetMessage and RestoreDefaultMessage are called on it
        /// without a check. With a null request no questions are asked and the file is written. Any
        /// exception is caught and reported with a single general message.
        /// </summary>
        public void CreateVALFile(IStatus status, IUserInteraction request)
        {
            try
            {
                var bLinear = false;
                var bUserSpec = false;
                // bLinear is set if any attribute is Linear or UserItem, and bUserSpec only if one
                // is UserItem. For example, the codings [PartWorth, UserItem] set both.
                for (int i = 0; i < Parameters.AttributeModel.Count; i++)
                {
                    bLinear |= Parameters.AttributeModel.AttributeCodingMethods[i].IsOneOf(AttributeCodingMethod.Linear, AttributeCodingMethod.UserItem);
                    bUserSpec |= Parameters.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.UserItem;
                }

                // exit if there are no linear or user-specified attributes..
                if (!bLinear)
                {
                    // When there are no linear attributes, the user may stop here. Answering Yes,
                    // or having no request, goes on to write the file anyway.
                    if (request != null && request.Present("There are no linear or user-specified attributes, so there is no need to create a VAL file.  Do you wish to continue?", "Create VAL File", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.No)
                    {
                        return;
                    }
                }

                if (bUserSpec)
                {
                    if (request != null && request.Present("One or more attributes have user-specified values.  In order to create the VAL file, the data file must scan the minimum and maximum values for those attributes.  These two values will then be used in the VAL output.  Do you wish to continue?", "Create VAL File", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.No)
                    {
                        return;
                    }
                }

                status.SetMessage("Creating VAL file, please wait...");

                // The output goes next to the project file with its extension swapped, so
                // "C:\data\study.cbchb" gives "C:\data\study.val". The exporter receives this
                // project and reads its settings from it.
                VALFileExport.Create(Path.ChangeExtension(_projectFile, ".val"), this);

                request?.Present($"The file '{Path.ChangeExtension(_projectFile, ".val")}' was written successfully.", "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
            catch
            {
                request?.Present("There was an error creating the VAL file.  Please check the project or data file for errors.", "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Error);
            }

            // Runs after both success and a caught failure, because it sits outside the try block.
            status.RestoreDefaultMessage();
        }
        #endregion Implementation of IEstimationSettingsHooks

        #region Implementation of IRequireApplicationSettings
        private IApplicationSettings _appsettings;

        /// <summary>
        /// Setting this pushes the same settings into CBCData and DemographicData, so it needs
        /// Parameters to be set. XmlIgnore keeps it out of serialization.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings
        {
            get
            {
                return _appsettings;
            }
            set
            {
                _appsettings = value;

                Parameters.CBCData.ApplicationSettings = value;
                Parameters.DemographicData.ApplicationSettings = value;
            }
        }
        #endregion Implementation of IRequireApplicationSettings

        #region Implementation of ISupportDirtyEvents
        /// <summary>
        /// Raised by SetDirty and ClearDirty with the new state.
        /// </summary>
        public event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Does nothing while UI initialization is flagged. Otherwise IsDirty has just been set to
        /// true, so the event is raised with Dirty.
        /// </summary>
        public void SetDirty()
        {
            if (!_uiInitialize)
            {
                IsDirty = true;

                DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        /// <summary>
        /// Clears the flag and raises NotDirty even during UI initialization, so Load and Save can
        /// reset the state at any time.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;

            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Only dirty notifications from child objects are passed on. A child reporting that it is
        /// not dirty does not clear the project.
        /// </summary>
        private void Parameter_DirtyChanged(object sender, DirtyEventArgs e)
        {
            if (e.IsDirty)
            {
                SetDirty();
            }
        }
        #endregion Implementation of ISupportDirtyEvents

        #region Implementation of ISupportErrorQueries
        /// <summary>
        /// Collects errors from the data, demographics, attributes, filters, constraints and alpha
        /// matrix, and then adds its own checks across settings. Results appear in the order the
        /// checks run. EstimateProject aborts on the first Error it finds in that order.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var list = new ErrorQueryResultList();

            list.AddRange(Parameters.CBCData.QueryErrors());

            list.AddRange(Parameters.DemographicData.QueryErrors());

            list.AddRange(Parameters.AttributeModel.QueryErrors());

            // All is true for an empty sequence, so a model with no attributes also gets this
            // error.
            if (Parameters.AttributeModel.AttributeCodingMethods.All(c => c.Value == AttributeCodingMethod.Exclude))
            {
                list.Add(ErrorQueryResultType.Error, "All attributes are set to 'Excluded'.");
            }

            // This count is computed once and reused for the prior covariance and custom alpha
            // size checks below.
            var iTotalParameters = Parameters.AttributeModel.GetCodedParameterCount(Parameters.VariableCoding);

            // The none parameter is counted only when the data has a none option and
            // EstimateNone is set. The prior matrix and alpha sizes are checked against this count.
            if (Parameters.EstimateNoneIfPresent && (Parameters.CBCData.GetNoneOption() != CbcChoiceTaskNoneOption.NoNone))
            {
                iTotalParameters++;
            }

            if (!Parameters.NumBurnInIterations.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Number of iterations before using results' ({0}) must be between {1} and {2}.", Parameters.NumBurnInIterations.Value, Parameters.NumBurnInIterations.Min, Parameters.NumBurnInIterations.Max));
            }

            if (!Parameters.NumSavedDraws.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Number of draws to be used for each respondent' ({0}) must be between {1} and {2}.", Parameters.NumSavedDraws.Value, Parameters.NumSavedDraws.Min, Parameters.NumSavedDraws.Max));
            }

            if (!Parameters.SkipDraw.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Skip factor for saving random draws' ({0}) must be between {1} and {2}.", Parameters.SkipDraw.Value, Parameters.SkipDraw.Min, Parameters.SkipDraw.Max));
            }

            if (!Parameters.SkipGraph.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Skip factor for displaying in graph' ({0}) must be between {1} and {2}.", Parameters.SkipGraph.Value, Parameters.SkipGraph.Min, Parameters.SkipGraph.Max));
            }

            if (!Parameters.SkipLog.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Skip factor for printing in log file' ({0}) must be between {1} and {2}.", Parameters.SkipLog.Value, Parameters.SkipLog.Min, Parameters.SkipLog.Max));
            }

            // The iteration total is checked only when its three inputs are valid and SkipGraph is
            // still at its default. The draws times skip product is done in long to avoid int
            // overflow. For example, 20000 burn-in + 1000 draws × 10 skip = 30000, which is fine,
            // while 10000 draws × 10 skip gives 120000 and triggers the warning.
            if (Parameters.NumBurnInIterations.IsValid && Parameters.NumSavedDraws.IsValid && Parameters.SkipDraw.IsValid && Parameters.SkipGraph.IsValid && (Parameters.SkipGraph.Value == Parameters.SkipGraph.Default))
            {
                long iNumIterations = Parameters.NumBurnInIterations.Value + ((long)Parameters.NumSavedDraws.Value * Parameters.SkipDraw.Value);

                // A total above 4 billion is also above 100000, so it gets both the error and the
                // performance warning.
                if (iNumIterations > 4000000000)
                {
                    list.Add(ErrorQueryResultType.Error, "Error: The total number of iterations must be less than 4 billion.");
                }

                if (iNumIterations > 100000)
                {
                    list.Add(ErrorQueryResultType.Warning, "Warning: Increasing the 'Skip factor for displaying in graph' can increase performance.");
                }
            }

            // An out-of-range weight is an error. A valid weight that is not exactly 1.0 only gets
            // a warning.
            if (!Parameters.TaskWeight.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Total task weight' ({0}) must be between {1} and {2}.", Parameters.TaskWeight.Value, Parameters.TaskWeight.Min, Parameters.TaskWeight.Max));
            }
            else if (Parameters.TaskWeight.Value != 1.0)
            {
                list.Add(ErrorQueryResultType.Warning, String.Format("Warning: The 'Total task weight' ({0}) should be 1.0 if the data are discrete choice.", Parameters.TaskWeight.Value));
            }

            // This warning appears only when all four conditions hold together: best-worst
            // responses, a dual-response none, worst-only tasks, and none estimation turned on.
            if ((Parameters.CBCData.GetResponseType() == CbcChoiceTaskResponseType.BestWorst) && (Parameters.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.DualResponseNone) && (Parameters.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly) && (Parameters.EstimateNoneIfPresent))
            {
                list.Add(ErrorQueryResultType.Warning, "Warning: Estimating a dual response none with only worst tasks is not recommended.  Please consider turning off \"Include 'none' parameter if available\".");
            }

            // check filters...
            list.AddRange(Parameters.RespondentFilterList.QueryErrors());

            // check constraints...
            var dict = new Dictionary<string, object>();
            // The constraint list's own checks get the attribute model under the key
            // "AttributeTable".
            dict["AttributeTable"] = Parameters.AttributeModel;

            list.AddRange(Parameters.ConstraintList.QueryErrors(dict));

            // The per-constraint checks below run only when constraints are enabled. A disabled
            // list is still checked by its own QueryErrors above.
            if (Parameters.ConstraintList.Enabled)
            {
                if (Parameters.ConstraintList.ConstraintCount == 0)
                {
                    list.Add(ErrorQueryResultType.Warning, $"Warning: Constraints are enabled, but will be ignored because none are defined.");
                }

                for (int i = 0; i < Parameters.ConstraintList.ConstraintCount; i++)
                {
                    switch (Parameters.ConstraintList.GetConstraintType(i))
                    {
                        // A level constraint needs a valid attribute index, a level and a value
                        // below that attribute's level count, and an attribute that is not
                        // excluded. For example, with 3 levels, indices 0 to 2 are accepted and 3
                        // is rejected. Bad indices and excluded attributes give warnings, which
                        // means the constraint is ignored. Any coding other than PartWorth gives
                        // an error.
                        case CbcConstraintType.Level:

                            Parameters.ConstraintList.GetLevelConstraint(i, out int iAttribute, out int iLevel, out int iValue);

                            // This check uses >= Count, so an index equal to Count is rejected.
                            if ((iAttribute < 0) || (iAttribute >= Parameters.AttributeModel.Count))
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because the attribute does not exist.");
                            }
                            else if ((iLevel < 0) || (iLevel >= Parameters.AttributeModel[iAttribute].Count) || (iValue < 0) || (iValue >= Parameters.AttributeModel[iAttribute].Count))
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because one of the levels does not exist.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttribute] == AttributeCodingMethod.Exclude)
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because the attribute is excluded.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttribute] != AttributeCodingMethod.PartWorth)
                            {
                                list.Add(ErrorQueryResultType.Error, $"Error: Constraint #{i + 1} is not compatible with the attribute coding method (Linear/User-specified).");
                            }

                            break;

                        // The opposite rule to level constraints: a linear constraint on a
                        // PartWorth attribute is an error, while Linear and UserItem attributes
                        // pass.
                        case CbcConstraintType.Linear:

                            Parameters.ConstraintList.GetLinearZeroConstraint(i, out int iAttribZero, out CbcConstraintComparator comp);

                            if ((iAttribZero < 0) || (iAttribZero >= Parameters.AttributeModel.Count))
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because the attribute does not exist.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttribZero] == AttributeCodingMethod.Exclude)
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because the attribute is excluded.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttribZero] == AttributeCodingMethod.PartWorth)
                            {
                                list.Add(ErrorQueryResultType.Error, $"Error: Constraint #{i + 1} is not compatible with the attribute coding method (Part Worth).");
                            }

                            break;

                        // Both attribute indices are checked, in order, for range, exclusion and
                        // PartWorth coding. Only the first problem found is reported.
                        case CbcConstraintType.Linear2:

                            Parameters.ConstraintList.GetTwoLinearsConstraint(i, out int iAttrib1, out CbcConstraintComparator comp2, out int iAttrib2);

                            if ((iAttrib1 < 0) || (iAttrib1 >= Parameters.AttributeModel.Count) || (iAttrib2 < 0) || (iAttrib2 >= Parameters.AttributeModel.Count))
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because one of the attributes does not exist.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttrib1] == AttributeCodingMethod.Exclude)
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because one of the attributes is excluded.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttrib2] == AttributeCodingMethod.Exclude)
                            {
                                list.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{i + 1} because one of the attributes is excluded.");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttrib1] == AttributeCodingMethod.PartWorth)
                            {
                                list.Add(ErrorQueryResultType.Error, $"Error: Constraint #{i + 1} is not compatible with the attribute coding method (Part Worth).");
                            }
                            else if (Parameters.AttributeModel.AttributeCodingMethods[iAttrib2] == AttributeCodingMethod.PartWorth)
                            {
                                list.Add(ErrorQueryResultType.Error, $"Error: Constraint #{i + 1} is not compatible with the attribute coding method (Part Worth).");
                            }

                            break;
                    }
                }
            }

            if (!Parameters.TargetAcceptance.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Target acceptance' ({0}) must be between {1} and {2}.", Parameters.TargetAcceptance.Value, Parameters.TargetAcceptance.Min, Parameters.TargetAcceptance.Max));
            }

            if (!Parameters.RandomSeed.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Random seed' ({0}) must be between {1} and {2}.", Parameters.RandomSeed.Value, Parameters.RandomSeed.Min, Parameters.RandomSeed.Max));
            }

            if (!Parameters.PriorDegreesOfFreedom.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Prior degrees of freedom' ({0}) must be between {1} and {2}.", Parameters.PriorDegreesOfFreedom.Value, Parameters.PriorDegreesOfFreedom.Min, Parameters.PriorDegreesOfFreedom.Max));
            }

            // While the prior covariance matrix is enabled, the variance is not checked here; the
            // matrix size is checked instead.
            if (!Parameters.PriorCovarianceMatrix.Enabled && !Parameters.PriorVariance.IsValid)
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The 'Prior variance' ({0}) must be between {1} and {2}.", Parameters.PriorVariance.Value, Parameters.PriorVariance.Min, Parameters.PriorVariance.Max));
            }

            // For example, 10 coded parameters plus an estimated none gives 11, so an enabled
            // 10-variable matrix produces this error.
            if (Parameters.PriorCovarianceMatrix.Enabled && (iTotalParameters != Parameters.PriorCovarianceMatrix.VariableCount))
            {
                list.Add(ErrorQueryResultType.Error, String.Format("Error: The number of variables in the prior covariance matrix ({0}) does not match the number of parameters to be estimated ({1}).", Parameters.PriorCovarianceMatrix.VariableCount, iTotalParameters));
            }

            // check alpha matrix...
            list.AddRange(Parameters.AlphaMatrix.QueryErrors());

            // A missing means array or variances matrix counts as 0 rows. The means length and the
            // variance row count must each equal the parameter count, and they must also equal
            // each other. When both are wrong by the same amount, only the first two errors
            // appear.
            if (Parameters.AlphaMatrix.Type == AlphaMatrixType.Custom)
            {
                var iAlphaMeansCount = 0;
                if (Parameters.AlphaMatrix.CustomPriorAlphaMeans != null)
                {
                    iAlphaMeansCount = Parameters.AlphaMatrix.CustomPriorAlphaMeans.Length;
                }

                var iAlphaVariancesCount = 0;
                if (Parameters.AlphaMatrix.CustomPriorAlphaVariances != null)
                {
                    iAlphaVariancesCount = Parameters.AlphaMatrix.CustomPriorAlphaVariances.RowCount();
                }

                if (iAlphaMeansCount != iTotalParameters)
                {
                    list.Add(ErrorQueryResultType.Error, String.Format("Error: The number of variables in the custom prior alpha means ({0}) does not match the number of parameters to be estimated ({1}).", iAlphaMeansCount, iTotalParameters));
                }

                if (iAlphaVariancesCount != iTotalParameters)
                {
                    list.Add(ErrorQueryResultType.Error, String.Format("Error: The number of variables in the custom prior alpha variances ({0}) does not match the number of parameters to be estimated ({1}).", iAlphaVariancesCount, iTotalParameters));
                }

                if (iAlphaVariancesCount != iAlphaMeansCount)
                {
                    list.Add(ErrorQueryResultType.Error, String.Format("Error: The number of variables in the custom prior alpha means and variances does not match."));
                }
            }

            // Here a warning and not an error. CompileEngineSettings then writes no covariate
            // names for this case.
            if (Parameters.AlphaMatrix.Type == AlphaMatrixType.Covariates && Parameters.AlphaMatrix.NumIncludedCovariates == 0)
            {
                list.Add(ErrorQueryResultType.Warning, "Warning: The alpha matrix is set to use covariates, but none are selected.  A default prior alpha will be used in estimation.");
            }

            // Reported as a Note, so it does not stop estimation.
            if (IsDirty)
            {
                list.Add(ErrorQueryResultType.Note, "The project has not been saved.");
            }

            return list;
        }
        #endregion Implementation of ISupportErrorQueries

        #region Create Functions
        /// <summary>
        /// Derive the CBC/HB project file name from the data file name
        /// </summary>
        /// <param name="strDataFile"></param>
        /// <returns></returns>
        public static string CreateProjectFileName(string strDataFile)
        {
            return Path.ChangeExtension(strDataFile, ProjectExtension);
        }

        /// <summary>
        /// The new project is named after the data file. It is not written to disk and stays dirty,
        /// so the first Save creates the file. ConnectProjectHooks must run after Parameters is
        /// set, because it subscribes to its sub-objects.
        /// </summary>
        public static ICBCHBProject CreateFromLegacyCho(string strDataFile, string[] astrImportFiles, bool bAddBakExtensions, IStatus status, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new CBCHBProject(eventAggregator)
            {
                _projectFile = CreateProjectFileName(strDataFile),
                Parameters = CBCHBv3Import.Import(strDataFile, astrImportFiles, bAddBakExtensions, status, request),
            };

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        /// <summary>
        /// Same flow as the legacy import. The CSV importer also receives the application settings.
        /// </summary>
        public static ICBCHBProject CreateFromSingleCSV(string strDataFile, IStatus status, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new CBCHBProject(eventAggregator)
            {
                _projectFile = CreateProjectFileName(strDataFile),
                Parameters = SingleCSVImport.Import(strDataFile, status, request, appsettings),
            };

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        /// <summary>
        /// The project file takes its name from the design file and not the response file. The none
        /// option and response type are passed to the importer as given.
        /// </summary>
        public static ICBCHBProject CreateFromDualCSV(string strDesignFile, string strResponseFile, CbcChoiceTaskNoneOption enumNone, CbcChoiceTaskResponseType enumResponse, IStatus status, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new CBCHBProject(eventAggregator)
            {
                _projectFile = CreateProjectFileName(strDesignFile),
                Parameters = DualCSVImport.Import(strDesignFile, strResponseFile, enumNone, enumResponse, status, request, appsettings),
            };

            ConnectProjectHooks(project, appsettings);

            return project;
        }
        /// <summary>
        /// Returns null when Load does not recognise the file format. Hooks are connected only to a
        /// project that loaded successfully.
        /// </summary>
        public static ICBCHBProject OpenProject(string strProjectFile, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new CBCHBProject(eventAggregator);

            // Load returns false for an unrecognised project format. Other failures surface as exceptions.
            if (!project.Load(strProjectFile, request))
            {
                return null;
            }

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        /// <summary>
        /// Attaches Parameter_DirtyChanged to the six child objects that raise DirtyChanged, then
        /// assigns the application settings. It then initializes the demographics from CBCData,
        /// after the settings have been set.
        /// </summary>
        private static void ConnectProjectHooks(CBCHBProject project, IApplicationSettings appsettings)
        {
            if (project == null)
            {
                // A null project is reported as a NullReferenceException before any member is
                // used.
                throw new NullReferenceException();
            }

            // connect hooks...
            project.Parameters.CBCData.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.DemographicData.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.ConstraintList.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.RespondentFilterList.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.PriorCovarianceMatrix.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.AlphaMatrix.DirtyChanged += project.Parameter_DirtyChanged;

            project.Parameters.CBCData.ApplicationSettings = appsettings;
            project.Parameters.DemographicData.ApplicationSettings = appsettings;

            project.Parameters.DemographicData.Initialize(project.Parameters.CBCData);
        }
        #endregion Create Functions

        #region Estimation
        /// <summary>
        /// Turns failures into an OperationResult and does not throw. A missing file or a Load
        /// exception returns Error with the message. The project is opened without an event
        /// aggregator. If OpenProject returns null, the overload below fails on the null project,
        /// and its catch turns that into an Error result.
        /// </summary>
        public static OperationResult EstimateProject(string projectFileName, ILicenseManager licenseManager, IApplicationSettings applicationSettings, IUserInteraction userInteraction, IStatus status, Interop.Legacy.CoUtilGraph.IUtilityGraph2 utilityGraph, IntPtr parentWindowHandle)
        {
            ICBCHBProject project;

            try
            {
                if (!File.Exists(projectFileName))
                {
                    throw new Exception("The project file '" + projectFileName + "' does not exist.");
                }

                project = OpenProject(projectFileName, userInteraction, applicationSettings, null);
            }
            catch (Exception e)
            {
                return new OperationResult(OperationResultStatus.Error, e.Message);
            }

            return EstimateProject(project, licenseManager, applicationSettings, userInteraction, status, utilityGraph, parentWindowHandle);
        }

        /// <summary>
        /// Runs the whole pipeline: validate, build the respondent file, report, check restart
        /// data, and estimate. Cancellation anywhere becomes a Cancel result and any other
        /// exception an Error result. The temporary build file created by GetTempFileName is
        /// deleted in the finally block whatever the outcome.
        /// </summary>
        private static OperationResult EstimateProject(ICBCHBProject project, ILicenseManager licenseManager, IApplicationSettings applicationSettings, IUserInteraction userInteraction, IStatus status, Interop.Legacy.CoUtilGraph.IUtilityGraph2 utilityGraph, IntPtr parentWindowHandle)
        {
            var sb = new StringBuilder();
            var strBuildFile = Path.GetTempFileName();

            try
            {
                // Assigned before validation, so CBCData and DemographicData carry these settings
                // when QueryErrors runs on them.
                project.ApplicationSettings = applicationSettings;

                // First check all soft prompts...       
                foreach (var result in project.QueryErrors())
                {
                    // Only Error entries abort; warnings and notes are ignored here.
                    if (result.Type == ErrorQueryResultType.Error)
                    {
                        throw new Exception(result.Message);
                    }
                }

                // determine respondent options...
                if (status != null)
                {
                    status.SetMessage("Preparing project data...");
                }

                // Flags are combined with OR. For example, EstimateNone false with BestOnly on
                // best-worst data gives NormalRespondent | RemoveNoneTask | MultiplyBestBy2.
                var eRespOpts = CbcBuildRespondentOptions.NormalRespondent;

                if (!project.EstimateNone)
                {
                    eRespOpts |= CbcBuildRespondentOptions.RemoveNoneTask;
                }

                if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestWorst)
                {
                    switch (project.BestWorstTaskType)
                    {
                        case CbcBestWorstBuildOptions.BestOnly:
                            eRespOpts |= CbcBuildRespondentOptions.MultiplyBestBy2;
                            break;

                        case CbcBestWorstBuildOptions.WorstOnly:
                            eRespOpts |= CbcBuildRespondentOptions.MultiplyWorstBy2;
                            break;
                    }
                }

                // compile build settings...
                var abSettingsBuffer = CompileEngineSettings(project, applicationSettings, (utilityGraph == null));

                // The covariates flag uses the same test as CompileEngineSettings: covariate type
                // with at least one covariate included. This keeps the build file and the settings
                // buffer consistent.
                using (var build = new CbcBuildFileWriter(strBuildFile, project.AttributeModel, project.DataInfo.GetNoneOption(), project.VariableCoding, (project.AlphaMatrixInfo.Type == AlphaMatrixType.Covariates && project.AlphaMatrixInfo.NumIncludedCovariates > 0), project.TaskListInfo, project.DataInfo.GetResponseType(), eRespOpts, abSettingsBuffer))
                {
                    // prepare build safety report...
                    sb.AppendFormat("\n\nCBC/HB Build Process ({0})\n=====================================================\n{1}\n\n", DateTime.Now, project.DataInfo.GetDataFileString());

                    // attribute table...
                    var model = project.AttributeModel;

                    sb.Append("Attribute              Coding           Levels\n-----------------------------------------------------\n");

                    for (int a = 0; a < model.Count; a++)
                    {
                        // Each label is padded and then cut to exactly 20 characters. "Price"
                        // gains 15 spaces, and a 25-character label loses its last 5.
                        sb.Append(model[a].Label.PadRight(20).Substring(0, 20));

                        // A coding not listed here writes nothing after the label, so that line
                        // has no newline.
                        switch (model.AttributeCodingMethods[a])
                        {
                            case AttributeCodingMethod.PartWorth:
                                sb.AppendFormat("   Part Worth       {0}\n", model[a].Count);
                                break;

                            case AttributeCodingMethod.Linear:
                                sb.Append("   Linear           N/A (Values centered)\n");
                                break;

                            case AttributeCodingMethod.UserItem:
                                sb.Append("   User-specified   N/A\n");
                                break;

                            case AttributeCodingMethod.Exclude:
                                sb.Append("   Excluded         N/A\n");
                                break;
                        }
                    }

                    // output attribute interactions (if any)...
                    for (int i = 0; i < model.Interactions.Count; i++)
                    {
                        var interaction = model.Interactions[i];

                        sb.AppendFormat("'{0}' interacts with '{1}'\n", model[interaction.Attribute1].Label, model[interaction.Attribute2].Label);
                    }

                    // Recomputed in the same way as in QueryErrors, so it can be compared with the
                    // restart file's parameter count later.
                    var iTotalParameters = model.GetCodedParameterCount(project.VariableCoding);

                    if (project.EstimateNone && (project.DataInfo.GetNoneOption() != CbcChoiceTaskNoneOption.NoNone))
                    {
                        iTotalParameters++;
                        sb.AppendFormat("\nThe number of parameters to be estimated (including 'None') is {0}.\n", iTotalParameters);
                    }
                    else
                    {
                        sb.AppendFormat("\nThe number of parameters to be estimated is {0}.\n", iTotalParameters);
                    }

                    if ((project.UseConstraints) && (project.ConstraintInfo.ConstraintCount > 0))
                    {
                        sb.AppendFormat("\nThe number of constraints to be used is {0}.\n", project.ConstraintInfo.ConstraintCount);
                    }

                    // respondent filters...
                    if (project.RespondentFilterInfo.Enabled)
                    {
                        if (status != null)
                        {
                            status.SetMessage("Building respondent filters...");
                        }

                        sb.Append("\nRespondent Filters\n-----------------------------------------------------\n");

                        // Only filters reported as valid appear in the report; invalid ones are
                        // skipped with no mention.
                        for (int i = 0; i < project.RespondentFilterInfo.FilterCount; i++)
                        {
                            if (project.RespondentFilterInfo.IsFilterValid(i))
                            {
                                var iVariable = 0;
                                var iComp = RespondentFilterComparator.Equals;
                                var dValue = 0d;

                                project.RespondentFilterInfo.GetRespondentFilter(i, ref iVariable, ref iComp, ref dValue);

                                switch (iComp)
                                {
                                    case RespondentFilterComparator.Equals:
                                        sb.AppendFormat("(Variable {0}) = {1}\n", iVariable, dValue);
                                        break;

                                    case RespondentFilterComparator.NotEquals:
                                        sb.AppendFormat("(Variable {0}) != {1}\n", iVariable, dValue);
                                        break;

                                    case RespondentFilterComparator.GreaterThan:
                                        sb.AppendFormat("(Variable {0}) > {1}\n", iVariable, dValue);
                                        break;

                                    case RespondentFilterComparator.GreaterThanOrEqual:
                                        sb.AppendFormat("(Variable {0}) >= {1}\n", iVariable, dValue);
                                        break;

                                    case RespondentFilterComparator.LessThan:
                                        sb.AppendFormat("(Variable {0}) < {1}\n", iVariable, dValue);
                                        break;

                                    case RespondentFilterComparator.LessThanOrEqual:
                                        sb.AppendFormat("(Variable {0}) <= {1}\n", iVariable, dValue);
                                        break;
                                }
                            }
                        }
                    }

                    if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestWorst)
                    {
                        switch (project.BestWorstTaskType)
                        {
                            case CbcBestWorstBuildOptions.BestAndWorst:
                                sb.AppendLine("Best and worst responses for each task are included.");
                                break;

                            case CbcBestWorstBuildOptions.BestOnly:
                                sb.AppendLine("Only the best responses for each task are included.");
                                break;

                            case CbcBestWorstBuildOptions.WorstOnly:
                                sb.AppendLine("Only the worst responses for each task are included.");
                                break;
                        }
                    }

                    // If any task is excluded, the included task labels are listed; otherwise a
                    // single line says all are included.
                    if (project.TaskListInfo.Count != project.TaskListInfo.Where(t => t.IncludeTask).Count())
                    {
                        if (status != null)
                        {
                            status.SetMessage("Building task list...");
                        }

                        sb.Append("\nIncluded Tasks\n-----------------------------------------------------\n");

                        foreach (var s in project.TaskListInfo.Where(t => t.IncludeTask).Select(t => t.TaskLabel))
                        {
                            sb.AppendFormat("{0}\n", s);
                        }

                    }
                    else
                    {
                        sb.Append("\nAll tasks are included in estimation.\n");
                    }

                    if (status != null)
                    {
                        status.SetMessage("Preparing respondent data...");
                    }

                    // The license limit caps how many respondents are read. The limits 5 and 250
                    // also add a note to the report.
                    var iMaximumRespondents = licenseManager.GetLicenseLimit(ProductCode.CBCHB, LicenseComponent.Run);

                    if (iMaximumRespondents == 5)
                    {
                        sb.AppendFormat("\nDemonstration mode is limited to {0} respondents.\n", 5);
                    }
                    else if (iMaximumRespondents == 250)
                    {
                        sb.AppendFormat("\nAcademic licenses are limited to {0} respondents.\n", 250);
                    }

                    var dataInfo = project.DataInfo;

                    // The finally block closes the data file and ends the progress display even
                    // when a respondent causes an exception.
                    try
                    {
                        dataInfo.OpenDataFile();

                        // create demographics...
                        var demo = project.DemographicData;

                        // Demographics come from the separate file only when it exists. Otherwise
                        // each respondent's own Demographics array is used.
                        var bUsingDemographics = File.Exists(demo.DemographicsFile);

                        if (bUsingDemographics)
                        {
                            demo.ReadDemographicFile();
                        }

                        if (status != null)
                        {
                            status.EnableCancel(true);
                            status.EnableVisualProgress(true);
                            status.SetParameters(0, iMaximumRespondents, 1);
                            status.SetPosition(0, "");
                            status.Begin();
                        }

                        // process respondents...
                        for (int i = 0; i < iMaximumRespondents; i++)
                        {
                            var respondent = dataInfo.ReadNextRespondent();

                            if (respondent == null)
                            {
                                break;
                            }

                            // must match the tasks...
                            if (respondent.TaskCount > project.TaskListInfo.Count)
                            {
                                throw new Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");
                            }

                            // get demographics...
                            double[] afDemographics = respondent.Demographics;

                            // When the demographics file is in use, its row replaces the
                            // respondent's own values. A respondent ID missing from that file
                            // aborts the build.
                            if (bUsingDemographics && !demo.GetRespondent(respondent.ID, out afDemographics))
                            {
                                throw new Exception("Respondent " + respondent.ID + " could not be located in the demographics file.  Please check the file before continuing.");
                            }

                            // test respondent filters...
                            var bFiltersPassed = true;

                            if (project.RespondentFilterInfo.Enabled)
                            {
                                // Filters are tested on the raw demographics, before any covariate
                                // coding.
                                bFiltersPassed = project.RespondentFilterInfo.IsQualified(afDemographics);
                            }

                            // must pass filters no matter what...
                            if (bFiltersPassed)
                            {
                                // translate covariates...
                                if (project.AlphaMatrixInfo.Type == AlphaMatrixType.Covariates)
                                {
                                    // Only respondents that pass the filters get coded covariates.
                                    // The coded values replace respondent.Demographics before the
                                    // respondent is added.
                                    respondent.Demographics = project.AlphaMatrixInfo.CodeCovariates(afDemographics);
                                }

                                if (status != null)
                                {
                                    status.IncrementPosition(string.Format("Building respondent {0} ({1})...", respondent.ID, i + 1));
                                }

                                // Each respondent is added with weight 1. An Error result is
                                // written to the report and does not stop the loop.
                                var addResult = build.AddRespondent(respondent, 1d);

                                if (addResult.Status == OperationResultStatus.Error)
                                {
                                    sb.AppendLine(addResult.Message);
                                }
                            }
                            else
                            {
                                sb.AppendLine("**Respondent '{0}' was excluded by the respondent filters.", respondent.ID);
                            }

                            // Cancellation is checked after every respondent, including excluded
                            // ones, and is rethrown as OperationCanceledException so the outer
                            // catch returns Cancel.
                            if ((status != null) && (status.CheckForCancel()))
                            {
                                throw new OperationCanceledException();
                            }
                        }

                        if (status != null)
                        {
                            status.End();
                            status.RestoreDefaultMessage();
                        }
                    }
                    finally
                    {
                        dataInfo.CloseDataFile();

                        if (status != null)
                        {
                            status.End();
                            status.RestoreDefaultMessage();
                        }
                    }

                    // Adapts the legacy status display to a progress reporter with a cancellation
                    // token for EndBuild. The using block disposes it once estimation returns or
                    // fails.
                    var progressAdapter = new LegacyProgressMeterToIProgressAdapter(status, true, true);

                    OperationResult<CbcBuildFileWriterResultModel> result;
                    using (progressAdapter)
                    {
                        // A Cancel result becomes a cancellation. An Error result throws only when
                        // there is no user to show it to; otherwise the message is added to the
                        // report.
                        result = build.EndBuild(true, progressAdapter, progressAdapter.CancellationToken);

                        if (result.Status == OperationResultStatus.Cancel)
                        {
                            throw new OperationCanceledException();
                        }
                        else if ((result.Status == OperationResultStatus.Error) && userInteraction == null)
                        {
                            throw new Exception(result.Message);
                        }

                        sb.Append(build.GetReport());

                        if (result.Status == OperationResultStatus.Error)
                        {
                            sb.Append(result.Message);
                        }
                        else
                        {
                            // The restart file sits beside the project with a ".restart"
                            // extension. It is offered only when a user can answer and the file
                            // exists.
                            var strRestartFile = Path.ChangeExtension(project.GetProjectFileName(), ".restart");

                            if (userInteraction != null && File.Exists(strRestartFile))
                            {
                                int nUsers = 0;
                                int nParameters = 0;
                                int nCovariates = 0;
                                int nIterations = 0;
                                bool bCountsRead = RestartFile.Read(strRestartFile, ref nUsers, ref nParameters, ref nCovariates, ref nIterations);
                                int iExpectedCovariates = 1;
                                if (project.AlphaMatrixInfo.Type == AlphaMatrixType.Covariates)
                                {
                                    iExpectedCovariates = project.AlphaMatrixInfo.NumCodedCovariates;
                                }
                                // The restart data is offered only if its counts match this build.
                                // For example, 300 respondents, 12 parameters and no covariates
                                // need the file to report 300, 12 and 1, because a non-covariate
                                // alpha counts as 1.
                                if (bCountsRead && (nUsers == result.Model.RespondentCount && nParameters == iTotalParameters && nCovariates == iExpectedCovariates))
                                {
                                    var message = string.Format("A compatible restart file is available containing {0} iterations.  Would you like to use these data in estimation?", nIterations);
                                    if (userInteraction.Present(message, "Restart data available", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                                    {
                                        // On Yes, the restart data is copied over any existing
                                        // ".res" file beside the project, and then the ".restart"
                                        // file is deleted, so it is not offered again.
                                        File.Copy(strRestartFile, Path.ChangeExtension(project.GetProjectFileName(), ".res"), true);
                                        File.Delete(strRestartFile);
                                        sb.AppendFormat("Estimation will use restart data from '{0}'.", strRestartFile);
                                    }
                                }
                            }

                            // output log information...
                            if ((applicationSettings as IOptionalOutputFiles).GetFileOption("log"))
                            {
                                using (StreamWriter sw = new StreamWriter(Path.ChangeExtension(project.GetProjectFileName(), ".log"), true, Encoding.UTF8))
                                {
                                    sw.Write(sb.ToString().Replace("\n", "\r\n"));
                                    sw.Close();
                                }
                            }
                            else
                            {
                                sb.Append("*Warning: Writing to log file has been turned off.");
                            }
                        }

                        // are we supposed to present build results?...
                        if (((bool)applicationSettings.GetSetting("ShowBuildWindow") || result.Status.IsOneOf(OperationResultStatus.Error, OperationResultStatus.Warning)) && userInteraction != null)
                        {
                            if (status != null)
                            {
                                status.SetMessage("Waiting...");
                            }

                            var image = UserInteractionIcon.None;

                            switch (result.Status)
                            {
                                case OperationResultStatus.Warning:
                                    image = UserInteractionIcon.Warning;
                                    break;

                                case OperationResultStatus.Error:
                                    image = UserInteractionIcon.Error;
                                    break;
                            }

                            if (userInteraction.Present("build", sb, UserInteractionOption.OKCancel, image) == UserInteractionResult.Cancel)
                            {
                                throw new OperationCanceledException();
                            }
                        }

                        // ready to estimate...
                        var engine = GetEstimationEngine();

                        // The graph gets a parent window only when both a graph and a non-zero
                        // handle are supplied.
                        if (utilityGraph != null && parentWindowHandle != IntPtr.Zero)
                        {
                            utilityGraph.SetParentWindow((int)parentWindowHandle);
                        }

                        if (status != null)
                        {
                            status.SetMessage("Estimating...");
                        }

                        // The graph is cast to the engine library's own IUtilityGraph2 interface,
                        // and the status is wrapped in CBCHBStatusHelper for the engine. Success
                        // is returned only after this call completes.
                        engine.Estimate(strBuildFile, (Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine.IUtilityGraph2)utilityGraph, new CBCHBStatusHelper(status));
                    }

                    return new OperationResult(OperationResultStatus.Success);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised anywhere above, including by the user at the build report,
                // returns Cancel and not Error.
                return new OperationResult(OperationResultStatus.Cancel);
            }
            catch (Exception e)
            {
                return new OperationResult(OperationResultStatus.Error, e.Message);
            }
            finally
            {
                // Runs on every path. Errors while deleting the build file are swallowed, so they
                // cannot replace the result being returned.
                if (status != null)
                {
                    status.RestoreDefaultMessage();
                }

                // remove build file...
                try
                {
                    File.Delete(strBuildFile);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Creates the engine COM object by class ID and then runs a two-stage unlock with
        /// UnlockModule in a fixed order: key A to the engine, server reply checked, then key B.
        /// The same array carries each key and reply. Any failed step logs which call failed and
        /// throws.
        /// </summary>
        private static ICBCHBEngine GetEstimationEngine()
        {
            var engine = (CBCHBEngine)Activator.CreateInstance(ComClassFactory.GetTypeFromCLSID(new Guid("CBC00801-5205-11D1-A694-444553540000")));

            var iEngineProtect = engine as IUnlockModule;

            // unlock engine...
            var um = new UnlockModule();

            um.Init();
            um.SetPrimes(ModulePrimes.CBCHBEngine_v5);

            var alWords = (int[])null;

            um.GenerateClientUnlockAKey(ref alWords);

            if (!iEngineProtect.UnlockA(ref alWords))
            {
                Trace.WriteLine("The engine module could not be unlocked.  Please make sure the module is the correct version.  [UnlockA() returned false]");
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            if (!um.VerifyServerUnlockAKey(alWords))
            {
                Trace.WriteLine("The engine module could not be unlocked.  Please make sure the module is the correct version.  [VerifyServerUnlockAKey() returned false]");
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            um.GenerateClientUnlockBKey(ref alWords);

            if (!iEngineProtect.UnlockB(ref alWords))
            {
                Trace.WriteLine("The engine module could not be unlocked.  Please make sure the module is the correct version.  [UnlockB() returned false]");
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            return engine;
        }

        /// <summary>
        /// Serializes every engine setting, in a fixed order, into one byte buffer that is passed
        /// to the build-file writer. Adding, removing or reordering a write changes where every
        /// later field lands for the reader.
        /// </summary>
        private static byte[] CompileEngineSettings(ICBCHBProject project, IApplicationSettings applicationSettings, bool isSilent)
        {
            var sf = new MemoryFile();

            sf.Write(0xE1E1E1E1);

            // Packs 5 into the high 16 bits and 0 into the low 16 bits, which gives 327680.
            sf.Write((5 << 16) | 0);

            sf.Write("Example Analytics CBC/HB - " + project.GetProjectFileName());

            // Passing null as the extension removes it, so "C:\data\study.cbchb" becomes
            // "C:\data\study".
            sf.Write(Path.ChangeExtension(project.GetProjectFileName(), null));

            sf.Write(project.BurnInIterations);
            sf.Write(project.SavedDraws);
            sf.Write(project.SaveRandomDraws ? project.SkipDraws : 1);
            sf.Write(project.SkipGraph);
            sf.Write(project.SkipLog);
            sf.Write(project.SaveRandomDraws);
            sf.Write(project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.Probabilistic ? project.TaskWeight : 1.0);
            sf.Write(project.EstimateNone);

            // write constraints...        
            if (project.UseConstraints && (project.ConstraintInfo.ConstraintCount > 0))
            {
                sf.Write(Convert.ToInt16(project.ConstraintInfo.ConstraintCount));

                for (int i = 0; i < project.ConstraintInfo.ConstraintCount; i++)
                {
                    // must write the data out in the same order as the CBC/HB v3 settings file!
                    sf.Write((short)project.ConstraintInfo.GetConstraintType(i));

                    switch (project.ConstraintInfo.GetConstraintType(i))
                    {
                        case CbcConstraintType.Level:
                            project.ConstraintInfo.GetLevelConstraint(i, out int iAttribute, out int iLevel, out int iValue);

                            sf.Write(Convert.ToInt16(iAttribute));
                            sf.Write(Convert.ToInt16(iLevel));
                            sf.Write(Convert.ToInt16(iValue));
                            break;

                        case CbcConstraintType.Linear:
                            project.ConstraintInfo.GetLinearZeroConstraint(i, out int iAttributeZero, out CbcConstraintComparator comp);

                            sf.Write(Convert.ToInt16(iAttributeZero));
                            sf.Write(Convert.ToInt16(comp));
                            break;

                        case CbcConstraintType.Linear2:
                            project.ConstraintInfo.GetTwoLinearsConstraint(i, out int iAttribute1, out CbcConstraintComparator comp2, out int iAttribute2);

                            sf.Write(Convert.ToInt16(iAttribute1));
                            sf.Write(Convert.ToInt16(comp2));
                            sf.Write(Convert.ToInt16(iAttribute2));
                            break;
                    }
                }
            }
            else
            {
                sf.Write(Convert.ToInt16(0));
            }

            // Only these two codings write a short. Any other value writes nothing and shifts
            // every field after it.
            switch (project.VariableCoding)
            {
                case VariableCodingMethod.ZeroCentered:
                    sf.Write((short)0);
                    break;

                case VariableCodingMethod.EffectsCoding:
                    sf.Write((short)1);
                    break;
            }

            sf.Write(project.PriorDegreesOfFreedom);
            sf.Write(project.PriorVariance);
            sf.Write(project.UsePriorCovarianceMatrix);

            // When enabled, the size is written as an int, followed by the n × n matrix row by
            // row. For example, 3 variables give one int followed by 9 doubles.
            if (project.UsePriorCovarianceMatrix)
            {
                // covariance matrix...
                var pm = project.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix();

                // write size...
                sf.Write(project.PriorCovarianceMatrixInfo.VariableCount);

                for (int i = 0; i < project.PriorCovarianceMatrixInfo.VariableCount; i++)
                {
                    for (int j = 0; j < project.PriorCovarianceMatrixInfo.VariableCount; j++)
                    {
                        sf.Write(pm[i, j]);
                    }
                }
            }

            sf.Write(project.TargetAcceptance);
            sf.Write(project.RandomSeed);
            sf.Write(isSilent);

            var outputFiles = applicationSettings as IOptionalOutputFiles;

            // One boolean per output-file extension, in the order FileExtensions returns them.
            foreach (var s in outputFiles.FileExtensions)
            {
                sf.Write(outputFiles.GetFileOption(s));
            }

            // Culture LCID, then a short 0, then the graph data as Int16. applicationSettings must
            // also implement IGraphData for this cast to succeed.
            sf.Write(applicationSettings.CurrentCulture.LCID);
            sf.Write((short)0);
            sf.Write(((IGraphData)applicationSettings).GraphData.ToInt16());

            // write covariate information...
            switch (project.AlphaMatrixInfo.Type)
            {
                // empty alpha matrix, use with legacy data files...
                case AlphaMatrixType.None:

                    sf.Write(false);
                    sf.Write(false);
                    break;

                // covariate alpha matrix...
                case AlphaMatrixType.Covariates:

                    // After the count come the names: "Intercept", then for each included
                    // covariate either one name if continuous, or categories minus one names if
                    // discrete. For example, Region with 4 categories writes "Region (1)" to
                    // "Region (3)", and a continuous Income writes "Income".
                    if (project.AlphaMatrixInfo.NumIncludedCovariates > 0)
                    {
                        sf.Write(true);
                        sf.Write(project.AlphaMatrixInfo.NumCodedCovariates);
                        sf.Write("Intercept");
                        foreach (var cov in project.AlphaMatrixInfo.CovariateInfo)
                        {
                            if (cov.Include)
                            {
                                for (int i = 0; i < (cov.Type == VariableType.Discrete ? cov.CategoryCount - 1 : 1); i++)
                                {
                                    if (cov.Type == VariableType.Discrete)
                                    {
                                        sf.Write(String.Format("{0} ({1})", cov.Label, i + 1));
                                    }
                                    else
                                    {
                                        sf.Write(cov.Label);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Covariates selected but none included writes false, matching the flag
                        // passed to CbcBuildFileWriter.
                        sf.Write(false);
                    }

                    sf.Write(false);
                    break;

                // custom alpha matrix...
                case AlphaMatrixType.Custom:

                    sf.Write(false);
                    sf.Write(true);
                    var afMeans = project.AlphaMatrixInfo.CustomPriorAlphaMeans;
                    var afVariances = project.AlphaMatrixInfo.CustomPriorAlphaVariances;

                    // The means length sets both the means count and the size of the variance
                    // matrix. QueryErrors, which runs earlier in EstimateProject, rejects a
                    // variance matrix whose row count differs from it.
                    sf.Write(afMeans.Length);

                    for (int i = 0; i < afMeans.Length; i++)
                    {
                        sf.Write(afMeans[i]);
                    }

                    for (int i = 0; i < afMeans.Length; i++)
                    {
                        for (int j = 0; j < afMeans.Length; j++)
                        {
                            sf.Write(afVariances[i, j]);
                        }
                    }
                    break;
            }

            return sf.BufferContents;
        }
        #endregion Estimation

        #region Other...
        /// <summary>
        /// The four attribute codings this project supports. XmlIgnore keeps the list out of
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public static readonly AttributeCodingMethod[] AvailableAttributeCodings = new AttributeCodingMethod[]
        {
            AttributeCodingMethod.PartWorth,
            AttributeCodingMethod.Linear,
            AttributeCodingMethod.UserItem,
            AttributeCodingMethod.Exclude
        };
        #endregion
    }
}
