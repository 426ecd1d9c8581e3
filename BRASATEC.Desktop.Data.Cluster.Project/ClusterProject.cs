/*
 * Holds the settings of one cluster-analysis project, reads and writes them as an XML project
 * file, and drives a full estimation run from those settings. Create builds a project from a CSV
 * data file and fills one variable filter per column. Open reads an existing file, and Save writes
 * it back. Every setter compares before writing and marks the shared IsDirty flag, so a caller can
 * prompt before edits are lost. QueryErrors checks the settings for the chosen method. Estimate
 * reloads the project from disk, refuses it on any error, prepares the data, feeds parameters and
 * cases to an engine created through COM, and writes result files according to the output options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using System.IO;
using System.Text;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Implements many narrow interfaces over one ClusterProjectParameters object. Each getter
    /// reads that object and each setter changes it and flags the project dirty. The Set methods
    /// return the whole project's dirty state, not whether that one call changed anything.
    /// </summary>
    public class ClusterProject : IClusterProject, IProject, ISupportErrorQueries, IDataFile, IDataFilters, IEstimationSettings, IEnsembleSettings, ISupportDirtyEvents
    {
#region Construction and initialization

        /// <summary>
        /// When true, SetDirty does nothing, so setters still change values but neither set IsDirty
        /// nor raise DirtyChanged; the ensemble-run methods set IsDirty directly and are not
        /// affected by it.
        /// </summary>
        readonly bool _uiInitialize;
        /// <summary>
        /// Path of the project file. Save writes to it, the data file path is stored relative to
        /// it, and Estimate derives every output file name from it by dropping its extension.
        /// </summary>
        string        _projectFile=string.Empty;

        /// <summary>
        /// Assigned only by Create, with fresh defaults, or by a successful Load; until then it is
        /// null and every accessor below would fail.
        /// </summary>
        public ClusterProjectParameters Parameters { get; private set; }
        /// <summary>
        /// Starts true so a newly created project counts as unsaved; loading a current-format file
        /// and a successful Save clear it.
        /// </summary>
        public bool                     IsDirty    { get; private set; } = true;

        //--- file
        protected       ClusterProject (                                                                                                   ) { }

        /// <summary>
        /// Builds 70 default ensemble runs. For each of the 14 group counts 2 to 10, 12, 16, 20, 25
        /// and 30 it adds three K-means runs, one per starting strategy (Distance, Density,
        /// Hierarchical), and two hierarchical runs with Average and Complete linkage. A new list
        /// is built on every call.
        /// </summary>
        internal static List<EnsembleRun> CreateDefaultEnsemble()
        {
            return new List<EnsembleRun>
            {
                // 2-group
                EnsembleRun.CreateKMeans(2,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(2,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(2,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(2,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(2,HierarchicalLinkageMethod.Complete),
                // 3-group
                EnsembleRun.CreateKMeans(3,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(3,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(3,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(3,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(3,HierarchicalLinkageMethod.Complete),
                // 4-group
                EnsembleRun.CreateKMeans(4,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(4,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(4,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(4,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(4,HierarchicalLinkageMethod.Complete),
                // 5-group
                EnsembleRun.CreateKMeans(5,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(5,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(5,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(5,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(5,HierarchicalLinkageMethod.Complete),
                // 6-group
                EnsembleRun.CreateKMeans(6,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(6,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(6,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(6,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(6,HierarchicalLinkageMethod.Complete),
                // 7-group
                EnsembleRun.CreateKMeans(7,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(7,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(7,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(7,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(7,HierarchicalLinkageMethod.Complete),
                // 8-group
                EnsembleRun.CreateKMeans(8,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(8,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(8,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(8,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(8,HierarchicalLinkageMethod.Complete),
                // 9-group
                EnsembleRun.CreateKMeans(9,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(9,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(9,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(9,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(9,HierarchicalLinkageMethod.Complete),
                // 10-group
                EnsembleRun.CreateKMeans(10,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(10,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(10,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(10,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(10,HierarchicalLinkageMethod.Complete),
                // 12-group
                EnsembleRun.CreateKMeans(12,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(12,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(12,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(12,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(12,HierarchicalLinkageMethod.Complete),

                // 16-group
                EnsembleRun.CreateKMeans(16,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(16,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(16,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(16,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(16,HierarchicalLinkageMethod.Complete),

                // 20-group
                EnsembleRun.CreateKMeans(20,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(20,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(20,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(20,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(20,HierarchicalLinkageMethod.Complete),

                // 25-group
                EnsembleRun.CreateKMeans(25,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(25,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(25,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(25,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(25,HierarchicalLinkageMethod.Complete),

                // 30-group
                EnsembleRun.CreateKMeans(30,StartingStrategy.Distance),
                EnsembleRun.CreateKMeans(30,StartingStrategy.Density),
                EnsembleRun.CreateKMeans(30,StartingStrategy.Hierarchical),
                EnsembleRun.CreateHierarchical(30,HierarchicalLinkageMethod.Average),
                EnsembleRun.CreateHierarchical(30,HierarchicalLinkageMethod.Complete)
            };
        }

        /// <summary>
        /// Reads a project file and chooses the format by the name of the document's last top-level
        /// node, which must equal the name of one of the two parameter classes. Returns false and
        /// leaves Parameters unset when the name matches neither. XML parse and deserialization
        /// errors are thrown to the caller. userInteraction may be null, and then no upgrade
        /// warning is shown.
        /// </summary>
        protected bool Load(string strProjectFile,IUserInteraction userInteraction)
        {
            // Stored first because the deserializing readers below reopen the file through
            // GetProjectFileName.
            _projectFile=strProjectFile;

            //--- Find out what project file version and type we have
            var doc = new XmlDocument { XmlResolver=null };
            // The whole file is parsed once only to inspect its root; the null resolver keeps
            // external resources from being fetched while parsing.
            doc.Load(_projectFile);
            // LastChild is used because an XML declaration or comment can come before the root
            // element, and the root is the last top-level node.
            string strName = doc.LastChild.Name;

            // Current format: deserialized with the default namespace "ClusterProject", converted
            // to runtime parameters and marked clean because it matches what Save writes.
            if (strName==typeof(ClusterProjectParams_v3_1_0).Name)
            {
                var serializer= new XmlSerializer(typeof(ClusterProjectParams_v3_1_0),"ClusterProject");
                // DTD processing is prohibited, in line with the null resolver used for the first
                // parse.
                var reader    = new XmlTextReader(GetProjectFileName()) { DtdProcessing=DtdProcessing.Prohibit };
                var p         = (ClusterProjectParams_v3_1_0) serializer.Deserialize(reader);
                reader.Close();

                this.Parameters=p.ToProjectParameters();
                // The file stores the data path relative to the project file. It is resolved
                // against the project file here and made relative again in Save, so a project and
                // its data can be moved together.
                this.Parameters.DataFile = BRASATEC.Extensions.File.Core.PathHelpers.ToAbsolutePath(_projectFile, Parameters.DataFile);
                this.ClearDirty();
            }
            else if (strName == typeof(CCAProjectParams_v3_0_0).Name)
            {
                // The older format is still read but marked dirty, so the next Save rewrites it in
                // the current format. The warning tells the user this before any edit is made.
                if (userInteraction!=null)
                    userInteraction.Present("This project was created using CCEA v3.0.  The project can be opened, however if saved within this version it will be upgraded and will not open in v3.0.","Previous version",UserInteractionOption.OK,UserInteractionIcon.Warning);

                var serializer= new XmlSerializer(typeof(CCAProjectParams_v3_0_0),"CCAProject");
                var reader    = new XmlTextReader(GetProjectFileName()) { DtdProcessing=DtdProcessing.Prohibit };
                var p         = (CCAProjectParams_v3_0_0) serializer.Deserialize(reader);
                reader.Close();

                this.Parameters=p.ToProjectParameters();
                this.Parameters.DataFile = BRASATEC.Extensions.File.Core.PathHelpers.ToAbsolutePath(_projectFile, Parameters.DataFile);
                // Dirty rather than clean, so that closing the project prompts for the upgrade
                // save.
                this.SetDirty();
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Fills a project from a set of chosen files. The .csv file becomes the data file and
        /// names the project file. With bAddBakExtensions, every other file is renamed to name.bak,
        /// and an existing .bak copy is overwritten. If several .csv files are given, the last one
        /// wins. Variable filters are then rebuilt from the data file's header. The method either
        /// returns true or throws.
        /// </summary>
        protected bool Import(string[] astrFiles, bool bAddBakExtensions, IProgressMeter progress, CultureInfo locale)
        {
            try {
                if (progress != null) {
                    progress.Begin();
                    progress.SetPosition(0,"Creating a new project, please wait...");
                }
                foreach (string strFile in astrFiles) {

                    // The extension comparison ignores case, so DATA.CSV counts as a data file.
                    if (Path.GetExtension(strFile).ToLower()==".csv") {
                        Parameters.DataFile=strFile;
                        _projectFile=ClusterProjectInfo.CreateProjectFileName(strFile);
                    } else if (bAddBakExtensions) {
                        // Copying with overwrite and then deleting acts as a rename that replaces
                        // an older .bak of the same name.
                        File.Copy(strFile,strFile+".bak",true);
                        File.Delete(strFile);
                    }
                }

                // Reads the labels of the data file chosen above. If the list held no .csv file,
                // the DataFile value of the fresh parameters is used as it is.
                this.BuildVarsFromDataFile(locale);

                if (progress != null)
                    progress.End();

                this.SetDirty();
            }
            catch (System.Exception) {
                // A bare throw rethrows without changing the exception or its stack trace.
                throw;
            }
            return true;
        }

        //--- file
        public string GetProjectFileName() {
            return _projectFile;
        }
        public string GetProjectPath() {
            // Directory part only; for a bare file name with no folder this is an empty string.
            return Path.GetDirectoryName(_projectFile);
        }
        public string GetNotes() {
            return Parameters.Notes;
        }
        public bool SetNotes(string strNotes) {
            // Case-sensitive comparison, so a change only in letter case counts as an edit; the
            // file paths below are compared ignoring case.
            if (string.Compare(Parameters.Notes,strNotes)!=0) {
                Parameters.Notes=strNotes;
                SetDirty();
            }
            // Returns the project-wide flag, which is true if any earlier edit is unsaved, not
            // just this one.
            return this.IsDirty;
        }
        /// <summary>
        /// Returns true when the file was written or nothing needed saving, false when the user
        /// chose No, and null when the user chose Cancel. This lets a closing caller tell discard
        /// from abort. Without userInteraction it saves without asking.
        /// </summary>
        public bool? Save(IUserInteraction userInteraction=null) {
            if (IsDirty) {
                if (userInteraction!=null) {
                    var result=userInteraction.Present(
                        string.Format("The project '{0}' has changed.  Would you like to save your changes?",_projectFile),
                        "Save Project",
                        UserInteractionOption.YesNoCancel,
                        UserInteractionIcon.None);
                    if (result==UserInteractionResult.No) return false;
                    if (result==UserInteractionResult.Cancel) return null;
                }

                // Converts to the serializable form and writes the data path relative to the
                // project file, the inverse of the step in Load.
                var pParam = this.Parameters.ToSerializableParams();
                pParam.DataFile = BRASATEC.Extensions.File.Core.PathHelpers.ToRelativePath(_projectFile, pParam.DataFile);

                // Always writes the current format under the root and namespace that Load
                // recognises for it, which also upgrades files that were read in the older format.
                var serializer= new XmlSerializer(typeof(ClusterProjectParams_v3_1_0),"ClusterProject");
                var writer    = new XmlTextWriter(this.GetProjectFileName(),System.Text.Encoding.UTF8) { Formatting=System.Xml.Formatting.Indented };
                serializer.Serialize(writer,pParam);
                writer.Close();

                // Cleared only after the writer has closed, so if serialization throws, the
                // project stays dirty.
                this.ClearDirty();
            }
            return true;
        }
        /// <summary>
        /// Points the project at a new file and forces a write by marking it dirty. It then calls
        /// Save without an interaction object, so no prompt appears. The result is IsDirty, which
        /// is false once the write completes.
        /// </summary>
        public bool SaveAs(string strNewProjectFile) {
            _projectFile=strNewProjectFile;
            this.SetDirty();
            this.Save();
            return IsDirty;
        }


        /// <summary>
        /// Always reads as empty and ignores assignment, so no value is kept.
        /// </summary>
        public string UILocation {
            get { return string.Empty; }
            set {}
        }

        //--- data file
        public string GetDataFile() {
            return Parameters.DataFile;
        }
        public bool SetDataFile(string strDataFile) {
            // Compared ignoring case, so changing only the letter case of the path neither stores
            // it nor marks the project dirty.
            if (string.Compare(Parameters.DataFile,strDataFile,true)!=0) {
                Parameters.DataFile=strDataFile;
                SetDirty();
            }
            return IsDirty;
        }
        /// <summary>
        /// Does not throw for a bad file: any exception from analysing it becomes a readable
        /// message with the exception text appended.
        /// </summary>
        public string GetDataSummary(CultureInfo locale) {
            string strSummary;

            try {
                strSummary=ClusterDataFile.Analyze(Parameters.DataFile,locale);
            }
            catch (System.Exception e) {
                return string.Format("The data file could not be read, or the file is not a valid data file.\n{0}",e.Message);
            }

            return strSummary;
        }

        //--- filters
        public int GetNumVarFilters() {
            return Parameters.VarFilters.Count ;
        }
        /// <summary>
        /// Indexes follow the column order of the data file as built by BuildVarsFromDataFile, and
        /// an out-of-range index throws ArgumentException. The label comes back through strLabel
        /// and the include flag as the result.
        /// </summary>
        public bool GetIncludeVariable(int iVar,ref string strLabel) {
            if (iVar<0 || iVar>=Parameters.VarFilters.Count)
                throw new ArgumentException();

            strLabel  = Parameters.VarFilters[iVar].Label;
            return Parameters.VarFilters[iVar].Include;
        }
        /// <summary>
        /// Same index rule as the getter; only a real change of the flag marks the project dirty.
        /// </summary>
        public bool SetIncludeVariable(int iVar,bool bInclude) {
            if (iVar<0 || iVar>=Parameters.VarFilters.Count)
                throw new ArgumentException();

            if (Parameters.VarFilters[iVar].Include!=bInclude) {
                Parameters.VarFilters[iVar].Include=bInclude;
                SetDirty();
            }
            return IsDirty;
        }
        /// <summary>
        /// Replaces the filter list with one included entry per column label of the data file. The
        /// list is cleared before reading, so if reading throws, the project is left with no
        /// filters.
        /// </summary>
        public bool BuildVarsFromDataFile(CultureInfo locale) {
            try {
                Parameters.VarFilters.Clear();

                var aVarLabels=ClusterDataFile.GetVariableLabels(Parameters.DataFile,locale);

                foreach (string strLabel in aVarLabels) {
                    // Labels are trimmed, so a header such as " Age " is stored as "Age".
                    Parameters.VarFilters.Add( new VariableFilter() {
                            Label=strLabel.Trim(),
                            Include=true
                            }
                        );
                }
                // Always marks dirty after a rebuild, even when the labels are the same as before.
                this.SetDirty();
            }
            catch (System.Exception) {
                throw;
            }
            return IsDirty;
        }

        //--- estimation
        public ClusterMethod GetClusterMethod(ref ClusterMethod enumDefault)  {
            // The default is fixed and reported through the ref parameter; it does not come from
            // the parameter object.
            enumDefault=ClusterMethod.KMeans;
            return Parameters.ClusterMethod;
        }
        public bool SetClusterMethod(ClusterMethod enumMethod) {
            if (enumMethod!=Parameters.ClusterMethod) {
                Parameters.ClusterMethod=enumMethod;
                SetDirty();
            }
            return IsDirty;
        }

        //--- estimation
        public void GetMinGroups(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            // The parameter object converts implicitly to its current value and also carries its
            // default and allowed range. That range is not enforced here or in the setter;
            // QueryErrors reports it later through IsValid.
            iValue   =Parameters.MinGroups;
            iDefault =Parameters.MinGroups.Default;
            iMin     =Parameters.MinGroups.Min;
            iMax     =Parameters.MinGroups.Max;
        }
        public bool SetMinGroups(int iValue) {
            if (iValue!=Parameters.MinGroups) {
                // Stored even when outside Min..Max, so the UI can hold an invalid entry that
                // QueryErrors then reports.
                Parameters.MinGroups.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetMaxGroups(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue  =Parameters.MaxGroups;
            iDefault=Parameters.MaxGroups.Default;
            iMin    =Parameters.MaxGroups.Min;
            iMax    =Parameters.MaxGroups.Max;
        }
        public bool SetMaxGroups(int iValue) {
            if (iValue!=Parameters.MaxGroups) {
                Parameters.MaxGroups.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetNumReplications(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue  =Parameters.NumReplications;
            iDefault=Parameters.NumReplications.Default;
            iMin    =Parameters.NumReplications.Min;
            iMax    =Parameters.NumReplications.Max;
        }
        public bool SetNumReplications(int iValue) {
            if (iValue!=Parameters.NumReplications) {
                Parameters.NumReplications.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetMaxIterations(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue=Parameters.MaxIterations;
            iDefault=Parameters.MaxIterations.Default;
            iMin=Parameters.MaxIterations.Min;
            iMax=Parameters.MaxIterations.Max;
        }
        public bool SetMaxIterations(int iValue) {
            if (iValue!=Parameters.MaxIterations) {
                Parameters.MaxIterations.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetMinGroupSize(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue=Parameters.MinGroupSize;
            iDefault=Parameters.MinGroupSize.Default;
            iMin=Parameters.MinGroupSize.Min;
            iMax=Parameters.MinGroupSize.Max;
        }
        public bool SetMinGroupSize(int iValue) {
            if (iValue!=Parameters.MinGroupSize) {
                Parameters.MinGroupSize.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetIncludeAllCases(ref bool bValue,ref bool bDefault) {
            bValue=Parameters.IncludeAllCases;
            bDefault=Parameters.IncludeAllCases.Default;
        }
        public bool SetIncludeAllCases(bool bValue) {
            if (Parameters.IncludeAllCases!=bValue) {
                Parameters.IncludeAllCases.Value=bValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetOutlierDistance(ref double dValue,ref double dDefault,ref double dMin,ref double dMax) {
            dValue=Parameters.OutlierDistance;
            dDefault=Parameters.OutlierDistance.Default;
            dMin=Parameters.OutlierDistance.Min;
            dMax=Parameters.OutlierDistance.Max;
        }
        public bool SetOutlierDistance(double dValue) {
            // Exact double comparison: any difference, however small, is stored and marks the
            // project dirty.
            if (Parameters.OutlierDistance!=dValue) {
                Parameters.OutlierDistance.Value=dValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetStandardize(ref bool bValue,ref bool bDefault) {
            bValue=Parameters.Standardize;
            bDefault=Parameters.Standardize.Default;
        }
        public bool SetStandardize(bool bValue) {
            if (Parameters.Standardize!=bValue) {
                Parameters.Standardize.Value=bValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetCenter(ref bool bValue,ref bool bDefault) {
            bValue=Parameters.Center;
            bDefault=Parameters.Center.Default;
        }
        public bool SetCenter(bool bValue) {
            if (Parameters.Center!=bValue) {
                Parameters.Center.Value=bValue;
                SetDirty();
            }
            return IsDirty;
        }
        public StartingStrategy GetStartingStrategy(ref StartingStrategy enumDefault) {
            // Fixed default; the stored value may be any strategy, including the user-file ones
            // that QueryErrors checks specially.
            enumDefault=StartingStrategy.Mixed;
            return Parameters.StartStrategy;
        }
        public bool SetStartingStrategy(StartingStrategy enumStart) {
            if (enumStart!=Parameters.StartStrategy)
            {
                Parameters.StartStrategy=enumStart;
                SetDirty();
            }
            return IsDirty;
        }
        public string GetUserStartFile() {
            return Parameters.UserStartFile;
        }
        public bool SetUserStartFile(string strUserStartFile) {
            // Compared ignoring case, as with the data file path.
            if (string.Compare(Parameters.UserStartFile,strUserStartFile,true)!=0) {
                Parameters.UserStartFile=strUserStartFile;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetMinUserStartGroups(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue=Parameters.MinUserStartGroups;
            iDefault=Parameters.MinUserStartGroups.Default;
            iMin=Parameters.MinUserStartGroups.Min;
            iMax=Parameters.MinUserStartGroups.Max;
        }
        public bool SetMinUserStartGroups(int iValue) {
            if (iValue!=Parameters.MinUserStartGroups) {
                Parameters.MinUserStartGroups.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetMaxUserStartGroups(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue=Parameters.MaxUserStartGroups;
            iDefault=Parameters.MaxUserStartGroups.Default;
            iMin=Parameters.MaxUserStartGroups.Min;
            iMax=Parameters.MaxUserStartGroups.Max;
        }
        public bool SetMaxUserStartGroups(int iValue) {
            if (iValue!=Parameters.MaxUserStartGroups) {
                Parameters.MaxUserStartGroups.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetRandomSeed(ref int iValue,ref int iDefault,ref int iMin,ref int iMax) {
            iValue=Parameters.RandomSeed;
            iDefault=Parameters.RandomSeed.Default;
            iMin=Parameters.RandomSeed.Min;
            iMax=Parameters.RandomSeed.Max;
        }
        public bool SetRandomSeed(int iValue) {
            if (iValue!=Parameters.RandomSeed) {
                Parameters.RandomSeed.Value=iValue;
                SetDirty();
            }
            return IsDirty;
        }
        public HierarchicalLinkageMethod GetLinkageMethod(ref HierarchicalLinkageMethod enumDefault) {
            // Fixed default; ensemble runs carry their own linkage, separate from this one.
            enumDefault=HierarchicalLinkageMethod.Average;
            return Parameters.LinkageMethod;
        }
        public bool SetLinkageMethod(HierarchicalLinkageMethod enumLinkage) {
            if (enumLinkage!=Parameters.LinkageMethod) {
                Parameters.LinkageMethod=enumLinkage;
                SetDirty();
            }
            return IsDirty;
        }
        public void GetUseCustomEnsembleFile(ref bool bValue,ref bool bDefault) {
            bValue=Parameters.UseCustomEnsembleFile;
            bDefault=Parameters.UseCustomEnsembleFile.Default;
        }
        public bool SetUseCustomEnsembleFile(bool bValue) {
            if (Parameters.UseCustomEnsembleFile!=bValue) {
                Parameters.UseCustomEnsembleFile.Value=bValue;
                SetDirty();
            }
            return IsDirty;
        }
        public string GetCustomEnsembleFile() {
            return Parameters.CustomEnsembleFile;
        }
        public bool SetCustomEnsembleFile(string strCustomEnsembleFile) {
            // Compared ignoring case, as with the other file paths.
            if (string.Compare(Parameters.CustomEnsembleFile,strCustomEnsembleFile,true)!=0) {
                Parameters.CustomEnsembleFile=strCustomEnsembleFile;
                SetDirty();
            }
            return IsDirty;
        }
        public int GetNumEnsembleRuns() {
            return Parameters.EnsembleRuns.Count;
        }
        /// <summary>
        /// Lets callers choose which GetEnsembleRunInfo overload to call, because asking for the
        /// wrong one throws.
        /// </summary>
        public ClusterMethod GetEnsembleRunMethod(int iIdx) {
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            return Parameters.EnsembleRuns[iIdx].Method;
        }
        /// <summary>
        /// K-means runs only: throws ArgumentException for a bad index or when the run at iIdx uses
        /// another method.
        /// </summary>
        public void GetEnsembleRunInfo(int iIdx,ref int iNumGroups,ref StartingStrategy enumStart) {
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            if (Parameters.EnsembleRuns[iIdx].Method!=ClusterMethod.KMeans) throw new ArgumentException();
            iNumGroups=Parameters.EnsembleRuns[iIdx].NumGroups;
            enumStart=Parameters.EnsembleRuns[iIdx].StartStrategy;
        }
        /// <summary>
        /// Hierarchical runs only: throws ArgumentException for a bad index or when the run at iIdx
        /// uses another method.
        /// </summary>
        public void GetEnsembleRunInfo(int iIdx,ref int iNumGroups,ref HierarchicalLinkageMethod enumLinkage) {
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            if (Parameters.EnsembleRuns[iIdx].Method!=ClusterMethod.Hierarchical) throw new ArgumentException();
            iNumGroups=Parameters.EnsembleRuns[iIdx].NumGroups;
            enumLinkage= Parameters.EnsembleRuns[iIdx].Linkage;
        }
        /// <summary>
        /// Rewrites the run at iIdx as a K-means run. A hierarchical run is switched in place and
        /// keeps its stored linkage value. Each field is compared before writing, so an unchanged
        /// call leaves the dirty state as it was.
        /// </summary>
        public bool SetEnsembleRunInfo(int iIdx,int iNumGroups,StartingStrategy enumStart) {
            bool bDirty=true;
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            if (Parameters.EnsembleRuns[iIdx].Method!=ClusterMethod.KMeans) {
                Parameters.EnsembleRuns[iIdx].Method=ClusterMethod.KMeans;
                // IsDirty is set directly rather than through SetDirty, so no DirtyChanged event
                // is raised and _uiInitialize is not consulted. The same holds for every
                // ensemble-run edit below.
                IsDirty|=bDirty;
            }
            if (Parameters.EnsembleRuns[iIdx].NumGroups!=iNumGroups) {
                Parameters.EnsembleRuns[iIdx].NumGroups=iNumGroups;
                IsDirty|=bDirty;
            }
            if (Parameters.EnsembleRuns[iIdx].StartStrategy!=enumStart) {
                Parameters.EnsembleRuns[iIdx].StartStrategy=enumStart;
                IsDirty|=bDirty;
            }
            return IsDirty;
        }
        /// <summary>
        /// Hierarchical counterpart of the method above; a K-means run switched here keeps its old
        /// starting-strategy value.
        /// </summary>
        public bool SetEnsembleRunInfo(int iIdx,int iNumGroups,HierarchicalLinkageMethod enumLinkage) {
            bool bDirty=true;
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            if (Parameters.EnsembleRuns[iIdx].Method!=ClusterMethod.Hierarchical) {
                Parameters.EnsembleRuns[iIdx].Method=ClusterMethod.Hierarchical;
                IsDirty|=bDirty;
            }
            if (Parameters.EnsembleRuns[iIdx].NumGroups!=iNumGroups) {
                Parameters.EnsembleRuns[iIdx].NumGroups=iNumGroups;
                IsDirty|=bDirty;
            }
            if (Parameters.EnsembleRuns[iIdx].Linkage!=enumLinkage) {
                Parameters.EnsembleRuns[iIdx].Linkage=enumLinkage;
                IsDirty|=bDirty;
            }
            return IsDirty;
        }
        /// <summary>
        /// Appends at the end without checking the group count or duplicates; the count is compared
        /// with the number of usable cases only during Estimate.
        /// </summary>
        public bool AddEnsembleRun(int iNumGroups,StartingStrategy enumStart) {
            bool bDirty=true;
            Parameters.EnsembleRuns.Add(EnsembleRun.CreateKMeans(iNumGroups,enumStart));
            IsDirty|=bDirty;
            return IsDirty;
        }
        public bool AddEnsembleRun(int iNumGroups,HierarchicalLinkageMethod enumLinkage) {
            bool bDirty=true;
            Parameters.EnsembleRuns.Add(EnsembleRun.CreateHierarchical(iNumGroups,enumLinkage));
            IsDirty|=bDirty;
            return IsDirty;
        }
        /// <summary>
        /// Shifts later runs down by one, so any index a caller holds beyond iIdx now refers to the
        /// next run.
        /// </summary>
        public bool RemoveEnsembleRun(int iIdx) {
            bool bDirty=true;
            if (iIdx<0 || iIdx>=Parameters.EnsembleRuns.Count) throw new ArgumentException();
            Parameters.EnsembleRuns.RemoveAt(iIdx);
            IsDirty|=bDirty;
            return IsDirty;
        }

        /// <summary>
        /// Raised by SetDirty and ClearDirty with the resulting state.
        /// </summary>
        public event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Raises DirtyChanged on every call, even when the project is already dirty, so listeners
        /// get repeats. Nothing at all happens while _uiInitialize is true.
        /// </summary>
        public void SetDirty() {
            bool bDirty=true;
            if (!_uiInitialize) {
                IsDirty|=bDirty;
                DirtyChanged?.Invoke(this,IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
        /// <summary>
        /// Unconditional: clears the flag and always reports NotDirty, whatever _uiInitialize
        /// holds.
        /// </summary>
        public void ClearDirty() {
            IsDirty=false;
            DirtyChanged?.Invoke(this,IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// sets the parent dirty when any parameter is dirty
        /// </summary>
        void Parameter_DirtyChanged(object c,DirtyEventArgs e) {
            // Only a dirty notification is passed up; a child that reports clean does not clear
            // the project.
            if (e.IsDirty) SetDirty();
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, so the user sees all of them at
        /// once. Each file check stops at its first failing step: empty path, then missing file,
        /// then an extension other than .csv, compared ignoring case. Range checks use each
        /// parameter's IsValid and quote its value and bounds.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] param) {
            var list=new ErrorQueryList();

            if (Parameters.DataFile==string.Empty)
                list.Add(ErrorQueryType.Error,"Error: No data file has been specified.");
            else if (!File.Exists(Parameters.DataFile))
                list.Add(ErrorQueryType.Error,"Error: The data file does not exist.");
            else if (Path.GetExtension(Parameters.DataFile).ToLower()!=".csv")
                list.Add(ErrorQueryType.Error,"Error: The data file must be a comma-separated values filew with a .csv extension.");

            // An empty filter list is not an error; only a non-empty list with nothing included
            // is.
            if (Parameters.VarFilters.Count>0) {
                bool bHasOne=false;
                foreach (var filter in Parameters.VarFilters) {
                    if (filter.Include) {
                        bHasOne=true;
                        break;
                    }
                }
                if (!bHasOne)
                    list.Add(ErrorQueryType.Error,"Error: At least one variable must be included using variable filters.");
            }

            if (!Parameters.MinGroups.IsValid)
                list.Add(ErrorQueryType.Error,string.Format("Error: The 'Minimum number of groups' ({0}) must be between {1} and {2}.",
                            Parameters.MinGroups.Value,
                            Parameters.MinGroups.Min,
                            Parameters.MinGroups.Max
                            ));
            if (!Parameters.MaxGroups.IsValid)
                list.Add(ErrorQueryType.Error,string.Format("Error: The 'Maximum number of groups' ({0}) must be between {1} and {2}.",
                            Parameters.MaxGroups.Value,
                            Parameters.MaxGroups.Min,
                            Parameters.MaxGroups.Max
                            ));

            // Checked even when one of the values is out of range, so several messages can appear
            // together; for example Min 6 and Max 4 reports that 4 must be at least 6.
            if ( Parameters.MaxGroups.Value < Parameters.MinGroups.Value )
                list.Add(ErrorQueryType.Error,string.Format(
                     "Error: The 'Maximum number of groups' ({0}) must be greater than or equal to the 'Minimum number of groups' ({1}).",
                            Parameters.MaxGroups.Value,
                            Parameters.MinGroups.Value
                            ));

            // Replication, iteration, size, outlier and seed checks apply only to K-means; a
            // hierarchical project gets no method-specific checks here.
            if (Parameters.ClusterMethod==ClusterMethod.KMeans) {
                if (!Parameters.NumReplications.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Number of replications for each solution' ({0}) must be between {1} and {2}.",
                                Parameters.NumReplications.Value,
                                Parameters.NumReplications.Min,
                                Parameters.NumReplications.Max
                                ));
                if (!Parameters.MaxIterations.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Maximum number of iterations' ({0}) must be between {1} and {2}.",
                                Parameters.MaxIterations.Value,
                                Parameters.MaxIterations.Min,
                                Parameters.MaxIterations.Max
                                ));
                if (!Parameters.MinGroupSize.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Minimum group size' ({0}) must be between {1} and {2}.",
                                Parameters.MinGroupSize.Value,
                                Parameters.MinGroupSize.Min,
                                Parameters.MinGroupSize.Max
                                 ));
                if (!Parameters.OutlierDistance.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Outlier distance' ({0}) must be between {1} and {2}.",
                                Parameters.OutlierDistance.Value,
                                Parameters.OutlierDistance.Min,
                                Parameters.OutlierDistance.Max
                                ));
                // A user-case start needs a valid group range for the start file as well as the
                // file itself; a user-means start below needs only the file.
                if (Parameters.StartStrategy==StartingStrategy.UserCase) {
                    if (!Parameters.MinUserStartGroups.IsValid)
                        list.Add(ErrorQueryType.Error,string.Format("Error: The 'Minimum number of groups in user start file' ({0}) must be between {1} and {2}.",
                                    Parameters.MinUserStartGroups.Value,
                                    Parameters.MinUserStartGroups.Min,
                                    Parameters.MinUserStartGroups.Max
                                    ));
                    if (!Parameters.MaxUserStartGroups.IsValid)
                        list.Add(ErrorQueryType.Error,string.Format("Error: The 'Maximum number of groups in user start file' ({0}) must be between {1} and {2}.",
                                    Parameters.MaxUserStartGroups.Value,
                                    Parameters.MaxUserStartGroups.Min,
                                    Parameters.MaxUserStartGroups.Max
                                    ));

                    if ( Parameters.MaxUserStartGroups.Value < Parameters.MinUserStartGroups.Value )
                        list.Add(ErrorQueryType.Error,string.Format(
                              "Error: The 'Maximum number of groups in user start file' ({0}) must be greater than or equal to the 'Minimum number of groups in user start file' ({1}).",
                                     Parameters.MaxUserStartGroups.Value,
                                     Parameters.MinUserStartGroups.Value
                                     ));

                    // Same three-step file check as the data file: empty, then missing, then wrong
                    // extension.
                    if (Parameters.UserStartFile==string.Empty)
                        list.Add(ErrorQueryType.Error,"Error: No user start file has been specified.");
                    else if (!File.Exists(Parameters.UserStartFile))
                        list.Add(ErrorQueryType.Error,"Error: The user starting file does not exist.");
                    else if (Path.GetExtension(Parameters.UserStartFile).ToLower()!=".csv")
                        list.Add(ErrorQueryType.Error,"Error: The user start file must be a comma-separated values filew with a .csv extension.");
                }
                if (Parameters.StartStrategy==StartingStrategy.UserMeans) {
                    if (Parameters.UserStartFile==string.Empty)
                        list.Add(ErrorQueryType.Error,"Error: No user start file has been specified.");
                    else if (!File.Exists(Parameters.UserStartFile))
                        list.Add(ErrorQueryType.Error,"Error: The user starting file does not exist.");
                    else if (Path.GetExtension(Parameters.UserStartFile).ToLower()!=".csv")
                        list.Add(ErrorQueryType.Error,"Error: The user start file must be a comma-separated values filew with a .csv extension.");
                }
                if (!Parameters.RandomSeed.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Random seed' ({0}) must be between {1} and {2}.",
                                Parameters.RandomSeed.Value,
                                Parameters.RandomSeed.Min,
                                Parameters.RandomSeed.Max
                                ));
            } else if (Parameters.ClusterMethod==ClusterMethod.Ensemble) {

                // With a custom ensemble file the configured runs are not checked, and without one
                // the file is not checked.
                if (Parameters.UseCustomEnsembleFile.Value) {
                    if (Parameters.CustomEnsembleFile==string.Empty)
                        list.Add(ErrorQueryType.Error,"Error: No custom ensemble file has been specified.");
                    else if (!File.Exists(Parameters.CustomEnsembleFile))
                        list.Add(ErrorQueryType.Error,"Error: The custom ensemble file does not exist.");
                    else if (Path.GetExtension(Parameters.CustomEnsembleFile).ToLower()!=".csv")
                        list.Add(ErrorQueryType.Error,"Error: The custom ensemble file must be a comma-separated values filew with a .csv extension.");
                } else {
                    // The default list from CreateDefaultEnsemble is not empty, so this fires only
                    // after every run has been removed.
                    if (Parameters.EnsembleRuns.Count==0)
                        list.Add(ErrorQueryType.Error,"Error: No ensemble runs have been specified.");
                }
                // The random seed is checked for ensemble projects too, because Estimate passes it
                // to the ensemble engine.
                if (!Parameters.RandomSeed.IsValid)
                    list.Add(ErrorQueryType.Error,string.Format("Error: The 'Random seed' ({0}) must be between {1} and {2}.",
                                Parameters.RandomSeed.Value,
                                Parameters.RandomSeed.Min.ToString(),
                                Parameters.RandomSeed.Max.ToString()
                                ));
            }
            // A warning, not an error: Estimate refuses only entries of type Error, so an unsaved
            // project can still be computed from its file.
            if (IsDirty) list.Add(ErrorQueryType.Warning,"Warning: The project has not been saved.");
            return list;
        }
        /// <summary>
        /// The explicit interface version ignores its arguments and converts each entry by casting
        /// its type, which relies on ErrorQueryType and ErrorQueryResultType sharing numeric
        /// values.
        /// </summary>
        IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> arguments) => QueryErrors().Select(e => new ErrorQueryResult((ErrorQueryResultType)e.Type, e.Message));
        #endregion

#region class construction (from App)

        /// <summary>
        /// create a new project from imported files
        /// </summary>
        public static IClusterProject Create(string[] astrFiles,bool bAddBakExtensions,IProgressMeter progress,CultureInfo locale) {
            // The new project has default parameters. Import gives it a project file name derived
            // from the data file, but nothing is written to disk.
            var cProject=new ClusterProject();
            cProject.Parameters=new ClusterProjectParameters();

            // Import either returns true or throws, so errors from file access or from reading the
            // header reach the caller.
            if (!cProject.Import(astrFiles,bAddBakExtensions,progress,locale))
                return null;

            return cProject;
        }
        /// <summary>
        /// open an existing project file
        /// </summary>
        public static IClusterProject Open(string strFile,IUserInteraction userInteraction) {
            // Returns null when the file's root element matches neither known format; read errors
            // are thrown.
            var cProject=new ClusterProject();
            if (!cProject.Load(strFile,userInteraction))
                return null;
            return cProject;
        }

        /// <summary>
        /// Runs a two-stage key exchange with a newly created engine before it is used. A client A
        /// key is generated from the engine's prime set and the engine answers through UnlockA.
        /// That answer is verified, and then a B key is sent through UnlockB. A failure at any of
        /// the three steps throws the same message, which Estimate shows to the user.
        /// </summary>
        static void UnlockEngine(IClusterEngine engine) {

            // The same COM object is viewed through its unlock interface.
            Interop.Legacy.BRASATECUnlockModule.IUnlockModule module=engine as Interop.Legacy.BRASATECUnlockModule.IUnlockModule;

            var unlockModule=new UnlockModule();
            unlockModule.Init();

            unlockModule.SetPrimes(ModulePrimes.ClusterEngine_v3);
            int[] info=null;
            // info is passed by reference at each step: it carries the client key in and the
            // engine's reply back out.
            unlockModule.GenerateClientUnlockAKey(ref info);
            if (module.UnlockA(ref info)) {
                if (unlockModule.VerifyServerUnlockAKey(info)) {
                    unlockModule.GenerateClientUnlockBKey(ref info);
                    if (!module.UnlockB(ref info))
                        throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                } else throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            } else throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
        }
        /// <remarks>
        /// Everything in here is to build parameters and cases, then giving it to the engine for analysis.
        /// </remarks>
        public static bool Estimate(ILicenseManager licenseManager, string strProject,bool bShowSortedDeviations,bool bTabulateAllSolutions,Interop.Analysis.Cluster.Engine.CoClusterEngine.IClusterStatus progress,IStatus status,IUserInteraction userInteraction,CultureInfo cultureInfo,IApplicationSettings applicationSettings) {

            // All failures become a false result. Cancellation returns quietly, other exceptions
            // are shown when an interaction object exists, and the finally block always resets the
            // status display. True means the engine finished and the selected result files were
            // written.
            try {
                // The output options decide which result files and whether the log are written.
                var optionSettings = applicationSettings as IOutputFileOptions;
                if (!File.Exists(strProject))
                    throw new Exception(string.Format("The project file '{0}' does not exist.",strProject));

                var cProject=new ClusterProject();
                // The project is read fresh from disk with no interaction object, so unsaved edits
                // in an open project are not used and the older-format warning is not shown.
                cProject.Load(strProject,null);

                if (!File.Exists(cProject.Parameters.DataFile))
                    throw new Exception(string.Format("The data file '{0}' does not exist.",cProject.Parameters.DataFile));

                // Any Error entry aborts the run with its message; warnings, such as the
                // unsaved-project one, are ignored.
                foreach (var error in new ErrorQueryList(cProject.QueryErrors())) {
                    if (error.Type==ErrorQueryType.Error)
                        throw new Exception(error.Message);
                }

                IClusterEngine engine;

                // Each method maps to its own COM class. Which optional interfaces the created
                // object implements decides the setup steps further down.
                switch( cProject.Parameters.ClusterMethod ) {
                    case ClusterMethod.KMeans:
                        engine = (IClusterEngine) Activator.CreateInstance(ComClassFactory.GetTypeFromCLSID(new Guid("CBC01804-5205-11D1-A694-444553540000")));
                        break;
                    case ClusterMethod.Hierarchical:
                        engine = (IClusterEngine) Activator.CreateInstance(ComClassFactory.GetTypeFromCLSID(new Guid("CBC01806-5205-11D1-A694-444553540000")));
                        break;
                    case ClusterMethod.Ensemble:
                        engine = (IClusterEngine) Activator.CreateInstance(ComClassFactory.GetTypeFromCLSID(new Guid("CBC01808-5205-11D1-A694-444553540000")));
                        break;
                    default:
                        throw new Exception("The cluster method is not valid.");
                }

                // The engine is unlocked before any parameters or cases are passed to it.
                UnlockEngine(engine);

                var sbStartingReport=new StringBuilder();

                // The report collects the build log that is shown in the optional build window and
                // sent to progress before computing.
                sbStartingReport.AppendFormat(
                    "\n\nCCEA Build Process ({0})\n=====================================================\nData File: {1}\n",
                    DateTime.Now,cProject.Parameters.DataFile);

                if (status!=null) status.SetMessage("Preparing data file...");
                var dataFile=new ClusterDataFile(cProject.Parameters.DataFile,cultureInfo);

                // A cancel requested while the file loads ends the run through
                // OperationCanceledException, which returns false.
                if (status!=null && status.CheckForCancel()) throw new OperationCanceledException();

                // Captured before filtering, because the original column labels are needed to
                // number the included variables and to line up with the filter list by index.
                var astrOrigVarLabels=dataFile.VariableLabels;

                // Filtering is skipped when every column is included, as right after
                // BuildVarsFromDataFile. A false result from filtering ends the run with false and
                // no message.
                if (cProject.GetVarFilterIncludeCount()!=astrOrigVarLabels.Length) {
                    if (!dataFile.FilterVariables(cProject.Parameters.VarFilters,status)) {
                        if (status!=null) status.RestoreDefaultMessage();
                        return false;
                    }
                }

                if (dataFile.VariableLabels.Length==0)
                    throw new Exception("There are no variables included in the computation.  Please check the data variable filters.");

                // The report lines follow the flags. Standardizing runs first, and centering is
                // applied to the standardized values when both flags are set.
                if (cProject.Parameters.Standardize.Value && cProject.Parameters.Center.Value)
                    sbStartingReport.AppendFormat("Variables are standardized and cases are centered.\n");
                else if (cProject.Parameters.Standardize.Value)
                    sbStartingReport.AppendFormat("Variables are standardized.\n");
                else if (cProject.Parameters.Center.Value)
                    sbStartingReport.AppendFormat("Cases are centered.\n");

                if (cProject.Parameters.Standardize.Value) {
                    if (!dataFile.Standardize(status)) {
                        if (status!=null) status.RestoreDefaultMessage();
                        return false;
                    }
                    // Each transformation saves a snapshot next to the project, named after the
                    // project file without its extension: for study.proj the snapshot is
                    // study_standardized.csv.
                    dataFile.Save(string.Format("{0}_standardized.csv",Path.ChangeExtension(cProject.GetProjectFileName(),null)),cultureInfo);
                }

                if (cProject.Parameters.Center.Value) {
                    if (!dataFile.Center(status)) {
                        if (status!=null) status.RestoreDefaultMessage();
                        return false;
                    }
                    // The name records both steps, so study.proj gives
                    // study_standardized_centered.csv here and study_centered.csv when only
                    // centering is on.
                    if (cProject.Parameters.Standardize.Value)
                        dataFile.Save(string.Format("{0}_standardized_centered.csv",Path.ChangeExtension(cProject.GetProjectFileName(),null)),cultureInfo);
                    else
                        dataFile.Save(string.Format("{0}_centered.csv",Path.ChangeExtension(cProject.GetProjectFileName(),null)),cultureInfo);
                }

                sbStartingReport.Append(dataFile.Analyze());

                // Working copies of the group range, so the demonstration limits below can shrink
                // them without touching the project.
                int iUseMinGroups = cProject.Parameters.MinGroups;
                int iUseMaxGroups = cProject.Parameters.MaxGroups;

                // limit the number of cases by the license
                int iUseCases=Math.Min(licenseManager.GetLicenseLimit(ProductCode.ClusterAnalysis,LicenseComponent.Cases),dataFile.NumCases);
                // The usable case count is the smaller of the licence limit and the data's case
                // count. When it comes out as 50, the run is treated as demonstration mode: with
                // 200 cases, MinGroups 2 and MaxGroups 8, 50 cases are used and the range becomes
                // 2 to 4. A count of 250 only adds a note to the report.
                if (iUseCases==50) {
                    sbStartingReport.AppendFormat("\nDemonstration mode is limited to {0} cases.",50);
                    sbStartingReport.AppendFormat("\nDemonstration mode only calculates solutions from 2 to {0} groups.\n",4);
                    iUseMinGroups=Math.Min(iUseMinGroups,4);
                    iUseMaxGroups=Math.Min(iUseMaxGroups,4);
                } else if (iUseCases==250) {
                    sbStartingReport.AppendFormat("\nAcademic licenses are limited to {0} cases.\n",250);
                }

                #region build cases
                if (status!=null) status.SetMessage("Preparing project data...");

                // Set from status after each case in the loops below, and a loop that ends on
                // cancel returns false straight away.
                bool bCancel    = false;
                string strFail  = string.Empty;

                // The engine receives only the labels of the filtered columns, and
                // engineLabels.Length is the variable count that sizes every value array below.
                var engineLabels = dataFile.VariableLabels;
                engine.SetVariableLabels(ref engineLabels);

                var aValidVariableStrings = new List<string>();
                // Rebuilds the included-variable list from the original labels and the filter
                // flags, numbering each by its 1-based column right-aligned in four places: column
                // 3 labelled Age gives "   3. Age".
                for (int i=0; i<astrOrigVarLabels.Length; i++) {
                    if (cProject.Parameters.VarFilters[i].Include)
                        aValidVariableStrings.Add(string.Format("{0,4}. {1}",i+1,astrOrigVarLabels[i]));

                    // The list stops at the engine's variable limit, matching how many columns the
                    // filtered data file can hold.
                    if (aValidVariableStrings.Count >= ClusterLimits_v3_0_0.MaxVariables)
                        break;
                }
                // A consistency guard: the filtered data file and this list must agree on how many
                // variables are in use.
                if (aValidVariableStrings.Count != engineLabels.Length)
                    throw new Exception("There is something wrong.  This shouldn't happen.");

                // Up to ten variables are listed by name in the report; more are summarised by
                // their count.
                if (aValidVariableStrings.Count<=10) {
                    sbStartingReport.AppendFormat("\nVariables included in this computation:");
                    foreach (string strLabel in aValidVariableStrings)
                        sbStartingReport.AppendFormat("\n   {0}",strLabel);
                    sbStartingReport.Append("\n");
                } else {
                    sbStartingReport.AppendFormat("\n{0} variables are included in this computation.",aValidVariableStrings.Count);
                }


                if (engine is IKMeansEngine) {
                    IKMeansEngine kmEngine=engine as IKMeansEngine;

                    // An outlier distance of 0.0 is passed when all cases are to be included. The
                    // starting strategy is cast to the engine's enum, so the two enums must keep
                    // the same numeric values.
                    kmEngine.SetParameters(iUseMinGroups, iUseMaxGroups,
                            cProject.Parameters.NumReplications.Value,cProject.Parameters.MaxIterations.Value,cProject.Parameters.MinGroupSize.Value,
                            (cProject.Parameters.IncludeAllCases.Value ? 0.0 : cProject.Parameters.OutlierDistance.Value),
                            (ENUM_START_STRATEGY)cProject.Parameters.StartStrategy,
                            cProject.Parameters.RandomSeed.Value,
                            bShowSortedDeviations,bTabulateAllSolutions
                            );

                    if (cProject.Parameters.StartStrategy==StartingStrategy.UserCase) {
                        UserCaseStartFile userFile=null;
                        userFile=new UserCaseStartFile(cProject.Parameters.UserStartFile,cultureInfo);

                        // The start file must supply one assignment per requested solution, and
                        // its group range must cover the requested range. With a request of 4 to 6
                        // groups it needs at least 3 columns, a minimum no greater than 4 and a
                        // maximum no less than 6.
                        if (userFile.NumGroups < iUseMaxGroups-iUseMinGroups+1)
                            throw new Exception("There are not enough groups available in the user start file.");
                        if (cProject.Parameters.MinUserStartGroups.Value > iUseMinGroups)
                            throw new Exception("The minimum number of groups in the in the user start file is greater than the minimum number of groups requested.");
                        if (cProject.Parameters.MaxUserStartGroups.Value < iUseMaxGroups)
                            throw new Exception("The maximum number of groups in the in the user start file is less than the maximum number of groups requested.");

                        if (status!=null) {
                            status.SetParameters(0,iUseCases,1);
                            status.EnableVisualProgress(true);
                            status.Begin();
                        }
                        // The cancel flag is read in the loop increment after each case, so the
                        // next case is not started once a cancel has been seen.
                        for (int i=0; i<iUseCases && !bCancel; bCancel=status!=null && status.CheckForCancel(), i++) {
                            var cCase=dataFile[i];

                            // Rows are matched by position, so the start file must list cases in
                            // the same order as the data file.
                            if (userFile.GetCaseID(i)!=cCase.ID)
                                throw new Exception("The case numbers in the user start file do not match the data file.");

                            // The column offset skips solutions below the requested minimum. With
                            // a file starting at 2 groups and a request of 4 to 6, row columns 2,
                            // 3 and 4 fill aiGroups[0..2].
                            var aiGroups=new int[iUseMaxGroups-iUseMinGroups+1];
                            for (int j=0; j<aiGroups.Length; j++)
                                aiGroups[j]=userFile[i][j+(iUseMinGroups-cProject.Parameters.MinUserStartGroups.Value)];

                            // The engine gets the case position, not its ID; the ID check above is
                            // what ties the two files together.
                            kmEngine.AddUserStartCase(i,ref aiGroups);

                            if (status!=null) status.SetPosition(i+1,string.Format("Building user start case {0} ({1}/{2})...",cCase.ID,i+1,dataFile.NumCases));
                        }
                        if (status!=null) {
                            status.RestoreDefaultMessage();
                            status.End();
                        }

                        if (bCancel)
                            return false;
                    }

                    if (cProject.Parameters.StartStrategy==StartingStrategy.UserMeans) {
                        var userFile=new UserMeanStartFile(cProject.Parameters.UserStartFile,cultureInfo);

                        // Loops over the project's own MinGroups..MaxGroups and reads one
                        // group-means table per group count.
                        for (int g=cProject.Parameters.MinGroups; g<=cProject.Parameters.MaxGroups; g++) {
                            var aGroupMeans=userFile.GetGroupMeans(g);

                            // Each group-means table must have exactly one column per included
                            // variable.
                            if (aGroupMeans.ColumnCount()!=engineLabels.Length)
                                throw new Exception(string.Format("The number of variables in the user-means file ({0}) is different than the computation ({1}).",aGroupMeans.ColumnCount(),engineLabels.Length));

                            // Flattened group by group. With g = 3 and 4 variables, the 12 values
                            // hold group 0's variables 0 to 3, then group 1's, then group 2's, so
                            // variable v of group j sits at j*4+v.
                            var aValues=new double[g*engineLabels.Length];
                            int iIdx=0;
                            for (int j=0; j<g; j++) {
                                for (int v=0; v<engineLabels.Length; v++) {
                                    aValues[iIdx]=aGroupMeans[j][v];
                                    iIdx++;
                                }
                            }
                            kmEngine.AddUserGroupMeans(g,ref aValues);
                        }
                    }
                }
                // Hierarchical engines need only the group range and the linkage, which is cast to
                // the engine's enum as the starting strategy is.
                if (engine is IHierarchicalEngine) {
                    var h=(engine as IHierarchicalEngine);

                    h.SetParameters(iUseMinGroups, iUseMaxGroups,
                            (ENUM_LINKAGE_METHOD)cProject.Parameters.LinkageMethod,
                            bShowSortedDeviations,bTabulateAllSolutions
                            );
                }
                if (engine is IEnsembleEngine) {
                    var e=(engine as IEnsembleEngine);

                    e.SetParameters(iUseMinGroups, iUseMaxGroups,
                            cProject.Parameters.UseCustomEnsembleFile.Value,
                            cProject.Parameters.RandomSeed.Value,
                            bShowSortedDeviations,bTabulateAllSolutions);

                    // With a custom file, the engine gets the file's solution list and one group
                    // row per case instead of the configured runs.
                    if (cProject.Parameters.UseCustomEnsembleFile.Value) {
                        var customFile=new EnsembleFileReader(cProject.Parameters.CustomEnsembleFile,cultureInfo);

                        // The file's GroupSolutions array is handed over before any case row is
                        // added.
                        int[] alCustomRuns=customFile.GroupSolutions;
                        e.SetCustomEnsembleInfo(ref alCustomRuns);

                        if (status!=null) {
                            status.SetParameters(0,iUseCases,1);
                            status.EnableVisualProgress(true);
                            status.Begin();
                        }
                        // Same cancel pattern as the user-start loop: the flag is read after each
                        // case and a cancel returns false below.
                        for (int i=0; i<iUseCases && !bCancel; bCancel=status!=null && status.CheckForCancel(), i++) {
                            var cCase=dataFile[i];

                            // Custom ensemble rows are looked up by the data file's case ID, so
                            // the ensemble file may list its cases in any order.
                            var groupId=customFile.GetCase(cCase.ID);
                            e.AddCustomEnsembleCase(i,ref groupId);

                            if (status!=null) status.SetPosition(i+1,string.Format("Building ensemble case {0} ({1}/{2})...",cCase.ID,i+1,dataFile.NumCases));
                        }
                        if (status!=null) {
                            status.RestoreDefaultMessage();
                            status.End();
                        }

                        if (bCancel)
                            return false;
                    } else {
                        // Without a custom file, each configured run is added only if there are
                        // more usable cases than groups. With 20 usable cases, a 20-group run is
                        // skipped with a note in the report, while a 16-group run is added.
                        foreach (var ensemble in cProject.Parameters.EnsembleRuns) {
                            if (ensemble.Method==ClusterMethod.KMeans) {
                                if (iUseCases>ensemble.NumGroups)
                                    e.AddKMeansRun(ensemble.NumGroups,(ENUM_START_STRATEGY) ensemble.StartStrategy);
                                else {
                                    string strStart=string.Empty;
                                    switch (ensemble.StartStrategy) {
                                    case StartingStrategy.Distance:
                                        strStart="distance-based start";
                                        break;
                                    case StartingStrategy.Density:
                                        strStart="density-based start";
                                        break;
                                    case StartingStrategy.Hierarchical:
                                        strStart="hierarchical-based start";
                                        break;
                                    }
                                    // The label switch covers only the three strategies used by
                                    // the default runs; any other strategy leaves the description
                                    // empty in the note.
                                    sbStartingReport.AppendFormat("\nA K-Means ({0} groups, {1}) run was omitted because there are not enough cases.",ensemble.NumGroups,strStart);
                                }

                            } else if (ensemble.Method==ClusterMethod.Hierarchical) {
                                // Same rule as for K-means: a hierarchical run needs more usable
                                // cases than it has groups.
                                if (iUseCases>ensemble.NumGroups)
                                    e.AddHierarchicalRun(ensemble.NumGroups,(ENUM_LINKAGE_METHOD)ensemble.Linkage);
                                else {
                                    string strLinkage=string.Empty;
                                    switch (ensemble.Linkage) {
                                    case HierarchicalLinkageMethod.Average:
                                        strLinkage="average linkage";
                                        break;
                                    case HierarchicalLinkageMethod.Complete:
                                        strLinkage="complete linkage";
                                        break;
                                    case HierarchicalLinkageMethod.Single:
                                        strLinkage="single linkage";
                                        break;
                                    }
                                    sbStartingReport.AppendFormat("\nA Hierarchical ({0} groups, {1}) run was omitted because there are not enough cases.",ensemble.NumGroups,strLinkage);
                                }
                            }
                        }
                    }

                }

                // Counts only the cases the engine accepts.
                int iActualCaseMax = 0;

                if (status!=null) {
                    status.SetParameters(0,iUseCases,1);
                    status.EnableVisualProgress(true);
                    status.Begin();
                }

                // caseIds keeps the IDs of accepted cases in the order they were added. The
                // membership and ensemble writers label result rows with it, so it must stay in
                // step with AddCase successes.
                var caseIds=new List<string>();
                for (int i=0; i<iUseCases && !bCancel; bCancel=status!=null && status.CheckForCancel(), i++) {
                    var cCase=dataFile[i];

                    var caseVals=cCase.Variables;
                    for (int j=0; j<caseVals.Length; j++) {
                        // Missing values are coded as NaN and abort the run; the message gives a
                        // 1-based variable number counted among the included variables.
                        if (double.IsNaN(caseVals[j])) throw new Exception(string.Format("Case {0} includes a missing value for variable {1}.",cCase.ID,j+1));
                    }

                    // A rejected case does not stop the run: the engine's reason is appended to
                    // the report, and the case is neither counted nor recorded.
                    if (engine.AddCase(i,ref caseVals,ref strFail)) {
                        if (status!=null) status.SetPosition(i+1,string.Format("Building case {0} ({1}/{2})...",cCase.ID,i+1,dataFile.NumCases));
                        ++iActualCaseMax;
                        caseIds.Add(cCase.ID);
                    } else {
                        sbStartingReport.Append(strFail);
                    }
                }
                if (status!=null) {
                    status.RestoreDefaultMessage();
                    status.End();
                }
                // A cancel in the main case loop ends the run before anything is shown or
                // computed.
                if (bCancel)
                    return false;

                sbStartingReport.AppendFormat("\nSuccessfully built {0} cases.",iActualCaseMax);
                // The log warning goes into the report only and does not stop the run.
                if (!optionSettings.WriteLog)
                    sbStartingReport.Append("*Warning: Writing to log file has been turned off.");

                // The ShowBuildWindow setting is cast straight to bool. When it is set and there
                // is someone to ask, the report is shown, and Cancel aborts as a cancellation.
                if ((bool)applicationSettings.GetSetting("ShowBuildWindow") && userInteraction!=null) {

                    if (status!=null) status.SetMessage("Waiting...");
                    if (userInteraction!=null && userInteraction.Present("build",sbStartingReport,UserInteractionOption.OKCancel,UserInteractionIcon.None)==UserInteractionResult.Cancel)
                        throw new OperationCanceledException();
                }
                #endregion
                // The report goes to the engine's progress display first, with leading blank lines
                // trimmed.
                if (progress!=null) {
                    progress.AddMessage(sbStartingReport.ToString().TrimStart()+"\n\n\n",0.0);
                }
                // The engine call that follows runs the whole computation and reports through
                // progress.
                if (status!=null) status.SetMessage("Computing...");

                // execute
                if (engine.Estimate(progress)) {
                    // Result files use the project file's name without its extension plus a
                    // suffix, such as study_groups.csv and study_membership.csv for study.proj.
                    if (optionSettings.WriteGroupMeans)
                        GroupMeansFileWriter.Write(Path.ChangeExtension(cProject.GetProjectFileName(),null)+"_groups.csv",engineLabels,(IClusterResults)engine,userInteraction,cultureInfo);

                    if (optionSettings.WriteGroupMembership)
                        GroupMembershipFileWriter.Write(Path.ChangeExtension(cProject.GetProjectFileName(),null)+"_membership.csv",caseIds,(IClusterResults)engine,userInteraction,cultureInfo);

                    // Only engines that expose ensemble results can produce the ensemble file.
                    var results=engine as IEnsembleResults;
                    if (results!=null && optionSettings.WriteEnsemble)
                        EnsembleFileWriter.Write(Path.ChangeExtension(cProject.GetProjectFileName(),null)+"_ensemble.csv",caseIds,results,userInteraction,cultureInfo);

                    // The log path, named after the project file with a .log extension, is handed
                    // to progress.SetFinalReport.
                    if (optionSettings.WriteLog) {
                        if (progress!=null)
                            progress.SetFinalReport(Path.ChangeExtension(cProject.GetProjectFileName(),".log"));
                    }
                } else return false;
            }
            catch (OperationCanceledException) {
                // Cancellation from any stage, including the build window, returns false without a
                // message.
                return false;
            }
            catch (Exception ex) {
                // Exception messages, including the validation and file messages thrown above, are
                // shown as a warning titled Computation.
                if (userInteraction!=null)
                    userInteraction.Present(ex.Message,"Computation",UserInteractionOption.OK,UserInteractionIcon.Warning);
                return false;
            }
            finally {
                // Runs on every exit path, including the early false returns, so the status
                // display is always reset.
                if (status!=null) status.RestoreDefaultMessage();
                if (status!=null) status.End();
            }

            // Reached only when the engine's Estimate succeeded and the selected output files were
            // written without throwing.
            return true;

        }

        /// <summary>
        /// Counts the included filters; Estimate compares the count with the column count to decide
        /// whether filtering is needed.
        /// </summary>
        int GetVarFilterIncludeCount() {
            int cnt=0;
            foreach (var filter in Parameters.VarFilters)
                cnt+=filter.Include ? 1 : 0;
            return cnt;
        }
        #endregion
    }
}
