using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A window showing a text report. <see cref="Text"/> is the report; <see cref="Title"/> the caption.</summary>
    public class TextReportForm : Form
    {
        private readonly TextBox _report = FormLayout.ReportBox(null);

        public TextReportForm()
        {
            base.Text = "Report";
            Size = new Size(640, 480);
            Controls.Add(_report);
        }

        public string Title { get => base.Text; set => base.Text = value; }

        /// <summary>The report shown in the window.</summary>
        public new string Text
        {
            get => _report.Text;
            set => _report.Text = value?.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        public Font ReportFont { set { if (value != null) _report.Font = value; } }
    }
}
