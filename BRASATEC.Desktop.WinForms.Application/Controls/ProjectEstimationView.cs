/*
 * A user control that groups a help label, an Estimate button (disabled until enabled from
 * outside) and an error list. The caller drives it through its properties and the SetErrorList
 * overloads. It hears back only through EstimationButtonClicked.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application.Controls
{
    /// <summary>The estimation group of a project window: a help text, the estimate button and the error list.</summary>
    public class ProjectEstimationView : UserControl
    {
        private readonly GroupBox _group = new GroupBox { Dock = DockStyle.Fill, Text = "Estimation" };
        private readonly Label _helper = new Label { Dock = DockStyle.Top, Height = 36 };
        private readonly Button _estimate = new Button { Text = "Estimate", AutoSize = true, Enabled = false };
        private readonly ErrorChecklistView _errors = new ErrorChecklistView { Dock = DockStyle.Fill };

        public ProjectEstimationView()
        {
            var buttonRow = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttonRow.Controls.Add(_estimate);
            // Fill is added first and the two Top docks last: the later-added helper docks first,
            // so it sits at the very top, the button row under it, and the errors fill the rest.
            _group.Controls.Add(_errors);
            _group.Controls.Add(buttonRow);
            _group.Controls.Add(_helper);
            Controls.Add(_group);
            // The event is raised with the view as sender, not the inner button.
            _estimate.Click += (s, e) => EstimationButtonClicked?.Invoke(this, e);
        }

        public event EventHandler EstimationButtonClicked;

        public bool EstimateButtonEnabled { get => _estimate.Enabled; set => _estimate.Enabled = value; }

        public string EstimateButtonText { get => _estimate.Text; set => _estimate.Text = value; }

        public string EstimationGroupBoxHeaderText { get => _group.Text; set => _group.Text = value; }

        public string EstimationHelperText { get => _helper.Text; set => _helper.Text = value; }

        public void SetErrorList(ErrorQueryResultList errors) => _errors.ErrorList = errors;

        /// <summary>
        /// Every query type other than Error is shown as a warning. A null list passes null
        /// through, which ErrorChecklistView shows as an empty list.
        /// </summary>
        public void SetErrorList(ErrorQueryList errors) =>
            _errors.ErrorList = errors?.Select(e => new ErrorQueryResult(e.Type == ErrorQueryType.Error ? ErrorQueryResultType.Error : ErrorQueryResultType.Warning, e.Message)).ToList();
    }
}
