/*
 * Modal dialog for picking a category-information CSV file. After a DialogResult of OK, the caller
 * reads ImportFile.
 */
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    public partial class ImportCategoryDataForm : Form
    {
        public string ImportFile
        {
            get { return this.browserValuesFile.FileName; }
        }

        public ImportCategoryDataForm()
        {
            InitializeComponent();
        }

        private void btImport_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void timerCheck_Tick(object sender, System.EventArgs e)
        {
            // Runs on a one-second timer, so Import becomes enabled only within a second after the
            // browser reports a valid file.
            this.btImport.Enabled = this.browserValuesFile.IsValid;
        }
    }
}
