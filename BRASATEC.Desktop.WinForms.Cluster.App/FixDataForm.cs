/*
 * Lets the user pick a source CSV file and an output path, choose standardizing, centering or
 * both, and run the matching FixData operation with the application's culture and the status
 * strip. Every handler except Run and the browse buttons recomputes one enable rule for the Run
 * button: the source box passes the extender's check, the output box is non-empty, and at least
 * one option is checked. Run disables itself while the work runs and re-enables afterwards.
 */
using System;
using System.Windows.Forms;

using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.Data.Cluster.Project;

namespace BRASATEC.Desktop.WinForms.Cluster.App {
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public partial class FixDataForm : Form {
    private void FormFixData_Load(object sender, EventArgs e) {
      // Both boxes start checked, and DataFile may already have filled the text boxes, so the rule
      // is applied once on load.
      this.btFix.Enabled = this.fileNameTextBoxExtender.IsValid(this.textBoxDataFile) && (this.textBoxOutput.Text.Length > 0) && (this.ckStandardize.Checked || this.ckCenter.Checked);
    }

    private void Fix_Click(object sender, EventArgs e) {
      this.btFix.Enabled = false;
      bool success = true;
      try {
        // Both options checked take the combined call rather than two separate passes over the
        // file.
        if (this.ckStandardize.Checked && this.ckCenter.Checked) {
          FixData.StandardizeAndCenter(this.textBoxDataFile.Text, this.textBoxOutput.Text, ClusterApplication.Instance.AppSettings.CurrentCulture, this.statusStripEx);
        } else if (this.ckStandardize.Checked) {
          FixData.Standardize(this.textBoxDataFile.Text, this.textBoxOutput.Text, ClusterApplication.Instance.AppSettings.CurrentCulture, this.statusStripEx);
        } else if (this.ckCenter.Checked) {
          FixData.Center(this.textBoxDataFile.Text, this.textBoxOutput.Text, ClusterApplication.Instance.AppSettings.CurrentCulture, this.statusStripEx);
        }
      } catch (Exception ex) {
        // A failing operation is reported here, and the status falls back to "Ready" instead of
        // "Finished".
        MessageBox.Show(ex.Message, "Standardize / Center Data", MessageBoxButtons.OK, MessageBoxIcon.Information);
        success = false;
      }
      this.statusStripEx.Text = success ? "Finished" : "Ready";
      // The button comes back on whether or not an exception was thrown.
      this.btFix.Enabled = true;
    }

    private void BrowseDataFile_Click(object sender, EventArgs e) {
      OpenFileDialog fd = new OpenFileDialog { Filter = ClusterProjectInfo.DataFileFilter, RestoreDirectory = true };
      if (fd.ShowDialog() == DialogResult.OK) {
        this.textBoxDataFile.Text = fd.FileName;
        // The whole path is lowercased before every ".csv" is replaced, so "C:\Data\Set.CSV"
        // becomes "c:\data\set_new.csv".
        this.textBoxOutput.Text = this.textBoxDataFile.Text.ToLower().Replace(".csv", "_new.csv");
      }
    }

    private void BrowseOutput_Click(object sender, EventArgs e) {
      OpenFileDialog fd = new OpenFileDialog { Filter = ClusterProjectInfo.DataFileFilter, RestoreDirectory = true };
      if (fd.ShowDialog() == DialogResult.OK) {
        this.textBoxOutput.Text = fd.FileName;
      }
    }

    private void Standardize_CheckedChanged(object sender, EventArgs e) {
      this.btFix.Enabled = this.fileNameTextBoxExtender.IsValid(this.textBoxDataFile) && (this.textBoxOutput.Text.Length > 0) && (this.ckStandardize.Checked || this.ckCenter.Checked);
    }

    private void Center_CheckedChanged(object sender, EventArgs e) {
      this.btFix.Enabled = this.fileNameTextBoxExtender.IsValid(this.textBoxDataFile) && (this.textBoxOutput.Text.Length > 0) && (this.ckStandardize.Checked || this.ckCenter.Checked);
    }

    /// <summary>
    /// Setting either box from code also raises its handler, so the browse buttons and DataFile
    /// refresh the rule too.
    /// </summary>
    private void DataFile_TextChanged(object sender, EventArgs e) {
      this.btFix.Enabled = this.fileNameTextBoxExtender.IsValid(this.textBoxDataFile) && (this.textBoxOutput.Text.Length > 0) && (this.ckStandardize.Checked || this.ckCenter.Checked);
    }

    private void Output_TextChanged(object sender, EventArgs e) {
      this.btFix.Enabled = this.fileNameTextBoxExtender.IsValid(this.textBoxDataFile) && (this.textBoxOutput.Text.Length > 0) && (this.ckStandardize.Checked || this.ckCenter.Checked);
    }

    private void FormFixData_HelpRequested(object sender, HelpEventArgs hlpevent) {
      ClusterApplication.Instance.ShowHelpTopic("HID_PreprocessingOptions", this);
    }
  }
}
