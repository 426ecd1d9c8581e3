/*
 * Lets the user choose the CSV data file, stores each new name in IData and passes it on through
 * DataFileChanged. The View/Edit, Summary and open-in-editor menu items are enabled only while the
 * file browser reports a valid file. Editing and summaries are left to subscribers of the events,
 * and opening goes through the shell. Initialize must be called first, since the name-change
 * handler writes to _dataInfo.
 */
using BRASATEC.Desktop.Data.HbReg.Core;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    /// <summary>
    /// GUI view for the .csv file.
    /// </summary>
    public partial class DataFileView : UserControl
    {
        IData _dataInfo;
        public event System.Action<string> DataFileChanged;
        public event System.Action<string> EditDataFile;
        public event System.Action<string> SummaryDataFile;

        public DataFileView()
        {
            InitializeComponent();
            this.browserDataFile.FileFilter = "Comma-separated values (*.csv)|*.csv";
            // Places the browser 3 pixels below the label and fits the control height to it.
            // Description_SizeChanged repeats this when the wrapping label changes height.
            this.browserDataFile.Top = this.lblDescription.Bottom + 3;
            this.Height = this.browserDataFile.Bottom + 1;
        }

        public void Initialize(IData data)
        {
            _dataInfo = data;
            // _dataInfo is assigned on the line above, before the stored file name is put into the
            // browser.
            this.browserDataFile.FileName = _dataInfo.GetDataFile();
            menuActionEdit.Enabled = this.browserDataFile.IsValid;
            menuActionOpenExcel.Enabled = this.browserDataFile.IsValid;
            menuActionSummary.Enabled = this.browserDataFile.IsValid;
        }

        void DataFile_FileNameChanged(string strFileName)
        {
            _dataInfo.SetDataFile(strFileName);
            DataFileChanged?.Invoke(strFileName);
            menuActionEdit.Enabled = this.browserDataFile.IsValid;
            menuActionOpenExcel.Enabled = this.browserDataFile.IsValid;
            menuActionSummary.Enabled = this.browserDataFile.IsValid;
        }

        private void ActionBrowse_Click(object sender, System.EventArgs e)
        {
            this.browserDataFile.Browse();
        }

        private void ActionEdit_Click(object sender, System.EventArgs e)
        {
            var strFile = this.browserDataFile.FileName;
            // Does nothing unless the name is non-empty, the file exists and something is
            // subscribed.
            if (strFile.Length > 0 && File.Exists(strFile) && EditDataFile != null)
            {
                EditDataFile(strFile);
            }
        }

        private void ActionSummary_Click(object sender, System.EventArgs e)
        {
            var strFile = this.browserDataFile.FileName;
            if (strFile.Length > 0 && File.Exists(strFile) && SummaryDataFile != null)
            {
                SummaryDataFile(strFile);
            }
        }

        private void ActionOpenExcel_Click(object sender, System.EventArgs e)
        {
            var strFile = this.browserDataFile.FileName;
            if (strFile.Length > 0 && File.Exists(strFile))
            {
                // Passing a file path to Process.Start opens it with the program the shell
                // associates with its extension.
                Process.Start(strFile);
            }
        }

        private void Description_SizeChanged(object sender, System.EventArgs e)
        {
            this.browserDataFile.Top = this.lblDescription.Bottom + 3;
            this.Height = this.browserDataFile.Bottom + 1;
        }
    }
}
