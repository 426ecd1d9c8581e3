using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Demographic covariates, taken either from a separate file or from labels embedded in a CHO
    /// data file. The separate file always takes precedence when it exists.
    /// </summary>
    public class DemographicData : IDemographicData, IRequireApplicationSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        private string _demographicsFileName;
        private DemographicFile _demographicsFile;
        private ICBCData _cbcData;
        private List<string> _choDemographicLabels = new List<string>();

        public DemographicData()
        {
            _demographicsFileName = string.Empty;
        }

        /// <summary>
        /// Refreshes the CHO labels now and again whenever the data file changes. Passing null
        /// leaves no source except the demographics file.
        /// </summary>
        public void Initialize(ICBCData data)
        {
            this._cbcData = data;
            if (this._cbcData != null)
            {
                this._cbcData.DataFileChanged += (sender, e) =>
                {
                    if (_cbcData.GetFileType() == DataFileTypes.Cho)
                    {
                        var result = ChoDemographicExtractor.RetrieveDemographicLabels(_cbcData.GetDataFile(), CancellationToken.None);
                        // An empty or null result clears the previous labels.
                        _choDemographicLabels = result != null ? result.ToList() : new List<string>();
                    }
                    else
                    {
                        _choDemographicLabels.Clear();
                    }
                };
                if (this._cbcData.GetFileType() == DataFileTypes.Cho)
                {
                    var result = ChoDemographicExtractor.RetrieveDemographicLabels(_cbcData.GetDataFile(), CancellationToken.None);
                    if (result != null && result.Count() > 0)
                    {
                        _choDemographicLabels = result.ToList();
                    }
                }
                else
                {
                    _choDemographicLabels.Clear();
                }
            }
        }

        /// <summary>
        /// The copy carries only the file path; the data link, the loaded file, the settings and
        /// the dirty state are not copied.
        /// </summary>
        public DemographicData Clone()
        {
            return new DemographicData
            {
                DemographicsFile = DemographicsFile
            };
        }

        /// <summary>
        /// Gets and sets the path to the demographic file.
        /// </summary>
        public string DemographicsFile
        {
            get { return _demographicsFileName; }
            set
            {
                // Compared without case, so changing only letter case neither raises the event nor
                // marks the object dirty.
                if (string.Compare(_demographicsFileName, value, true) != 0)
                {
                    _demographicsFileName = value;
                    DemographicFileChanged?.Invoke(this, EventArgs.Empty);
                    this.SetDirty();
                }
            }
        }

        public event EventHandler DemographicFileChanged;

        /// <summary>
        /// Gets a boolean value indicating whether a demographic data set is available from the associated property and file.
        /// </summary>
        public bool IsDemographicDataAvailable
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    return true;
                }
                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.Cho && _choDemographicLabels.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Retrieves a enumerable list of variable labels from the demographic file associated with this object.
        /// </summary>
        public IList<string> DemographicLabels
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    // Reads the file on every access, and needs ApplicationSettings to be set.
                    return DemographicFile.GetVariableLabels(DemographicsFile, this.ApplicationSettings.CurrentCulture);
                }
                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.Cho)
                {
                    return _choDemographicLabels;
                }
                return Array.Empty<string>();
            }
        }

        public string GetDemographicLabel(int idx)
        {
            var labels = DemographicLabels.ToList();
            // A negative index is not caught here.
            if (idx < labels.Count)
            {
                return labels[idx];
            }
            return null;
        }

        /// <summary>
        /// Gets the categories of each column in a data set
        /// </summary>
        public IList<int> DemographicCategories
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    return DemographicFile.BuildDemographicCategories(DemographicsFile, this.ApplicationSettings.CurrentCulture);
                }
                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.Cho)
                {
                    // Re-reads the CHO file on each access instead of using cached labels.
                    return ChoDemographicExtractor.RetrieveDemographicCategories(_cbcData.GetDataFile(), CancellationToken.None);
                }
                return Array.Empty<int>();
            }
        }

        /// <summary>
        /// Gets the list of IDs from the demographic file.
        /// </summary>
        public IEnumerable<string> RespondentIDs
        {
            get
            {
                // Throws if ReadDemographicFile has not been called.
                return _demographicsFile.RespondentIDs;
            }
        }

        /// <summary>
        /// Reads the demographic file into memory.
        /// </summary>
        public void ReadDemographicFile(CancellationToken cancellationToken)
        {
            // Reads whatever file is named now; changing DemographicsFile later does not reload
            // it.
            _demographicsFile = new DemographicFile(DemographicsFile, this.ApplicationSettings.CurrentCulture, cancellationToken);
        }

        /// <summary>
        /// Gets the demographic values for a particular respondent from the cached demographic file.
        /// </summary>
        public bool GetRespondent(string strRespID, out double[] adDemographics)
        {
            if (_demographicsFile == null) // .asd file was not loaded
            {
                adDemographics = null;
                return false;
            }

            // An ID that is not in the file returns false with null values.
            var respondent = _demographicsFile[strRespID];
            if (respondent == null)
            {
                adDemographics = null;
                return false;
            }
            else
            {
                adDemographics = respondent.Variables;
                return true;
            }
        }

        [XmlIgnore]
        public IApplicationSettings ApplicationSettings
        {
            get;
            set;
        }

        public event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Gets a value indicating whether the object has been modified from its original state.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get;
            private set;
        }

        /// <summary>
        /// Allows an application to set the dirty flag and raise the DirtyChanged event manually.
        /// </summary>
        public void SetDirty()
        {
            // The flag can only turn on here; ClearDirty is the only way to reset it.
            this.IsDirty = true;
            this.DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Allows an application to clear the dirty flag and raise the DirtyChanged event manually.
        /// </summary>
        public void ClearDirty()
        {
            this.IsDirty = false;
            this.DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #region ISupportErrorQueries Members

        /// <summary>
        /// Gets the errors associated with a demographic data project.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> extras = null)
        {
            var errors = new ErrorQueryResultList();

            // An empty path is not an error, because the CHO file can still provide demographics.
            if (!String.IsNullOrEmpty(DemographicsFile))
            {
                // check to see that this file exists
                if (!File.Exists(DemographicsFile))
                {
                    errors.Add(ErrorQueryResultType.Error, "Error: The demographic data file does not exist.");
                }
                // check to see if this file is open in excel
                else if (_demographicsFile == null && FileLockStatus.IsFileOpen(DemographicsFile, true))
                {
                    errors.Add(ErrorQueryResultType.Warning, "The demogaphic data file '" + DemographicsFile
                        + "' is open in another application.");
                }
                else
                {
                    // check the file extension
                    string strFilter = $"*{Path.GetExtension(DemographicsFile)}";
                    string strFileOptions = "Comma-separated values (*.csv)|*.csv";
                    string[] filterParts = strFileOptions.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // The filter must come as description and pattern pairs, so an odd part count
                    // cannot be parsed. Patterns are the odd-indexed parts, split on ';'.
                    if (filterParts.Length % 2 == 1)
                    {
                        throw new Exception("The file filter could not be parsed correctly.");
                    }
                    var extensions = new List<string>();
                    for (int i = 1; i < filterParts.Length; i += 2)
                    {
                        extensions.AddRange(filterParts[i].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    }
                    bool found = false;
                    foreach (var extension in extensions)
                    {
                        // Compared without case against "*" plus the extension, so "*.CSV" also
                        // matches.
                        if (String.Compare(extension.Trim(), strFilter, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        errors.Add(ErrorQueryResultType.Error, $"Error: The response file requires one of the following extensions: {String.Join("; ", extensions.ToArray())}");
                    }
                }
            }

            return errors;
        }

        #endregion ISupportErrorQueries Members
    }
}
