using System;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>Shows demographic data as the file it is read from, for a file chooser.</summary>
    public class DemographicDataToFileInfoAdapter
    {
        private readonly IDemographicData _data;

        public DemographicDataToFileInfoAdapter(IDemographicData data)
        {
            _data = data;
        }

        public string FileName
        {
            get { return _data.DemographicsFile; }
            set { _data.DemographicsFile = value; }
        }

        public event EventHandler FileNameChanged
        {
            add { _data.DemographicFileChanged += value; }
            remove { _data.DemographicFileChanged -= value; }
        }
    }
}
