using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>
    /// Demographic covariates read from a separate CSV file (the file-only form of the CBC/HB
    /// project's DemographicData, whose CHO source needs the CBC data model).
    /// </summary>
    public class DemographicData : IDemographicData, IRequireApplicationSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        private string _demographicsFileName = string.Empty;
        private DemographicFile _demographicsFile;

        public string DemographicsFile
        {
            get { return _demographicsFileName; }
            set
            {
                if (string.Compare(_demographicsFileName, value, true) != 0)
                {
                    _demographicsFileName = value;
                    DemographicFileChanged?.Invoke(this, EventArgs.Empty);
                    SetDirty();
                }
            }
        }

        public event EventHandler DemographicFileChanged;

        public bool IsDemographicDataAvailable => !string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile);

        public IList<string> DemographicLabels => IsDemographicDataAvailable ? DemographicFile.GetVariableLabels(DemographicsFile, ApplicationSettings.CurrentCulture) : Array.Empty<string>();

        public string GetDemographicLabel(int idx)
        {
            var labels = DemographicLabels;
            return idx < labels.Count ? labels[idx] : null;
        }

        public IList<int> DemographicCategories => IsDemographicDataAvailable ? DemographicFile.BuildDemographicCategories(DemographicsFile, ApplicationSettings.CurrentCulture) : Array.Empty<int>();

        /// <summary>The IDs of the file read by <see cref="ReadDemographicFile"/>.</summary>
        public IEnumerable<string> RespondentIDs => _demographicsFile.RespondentIDs;

        public void ReadDemographicFile(CancellationToken cancellationToken)
        {
            _demographicsFile = new DemographicFile(DemographicsFile, ApplicationSettings.CurrentCulture, cancellationToken);
        }

        public bool GetRespondent(string respondentId, out double[] values)
        {
            values = _demographicsFile?[respondentId]?.Variables;
            return values != null;
        }

        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        public event DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var errors = new ErrorQueryResultList();
            if (string.IsNullOrEmpty(DemographicsFile))
                return errors;
            if (!File.Exists(DemographicsFile))
                errors.Add(ErrorQueryResultType.Error, "Error: The demographic data file does not exist.");
            else if (_demographicsFile == null && FileLockStatus.IsFileOpen(DemographicsFile, true))
                errors.Add(ErrorQueryResultType.Warning, "The demographic data file '" + DemographicsFile + "' is open in another application.");
            else if (string.Compare(Path.GetExtension(DemographicsFile), ".csv", true) != 0)
                errors.Add(ErrorQueryResultType.Error, "Error: The demographic data file requires the extension *.csv");
            return errors;
        }
    }
}
