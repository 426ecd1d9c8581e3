using System;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Shows a project's choice data file(s) and format, with commands to view, summarize and extract demographics.</summary>
public class CBCDataFileView : UserControl
{
    private readonly TableLayoutPanel _table = new() { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
    private readonly TextBox _type = Box(), _dataFile = Box(), _responseFile = Box(), _none = Box(), _response = Box();
    private readonly Label _responseLabel = new() { Text = "Response file:", AutoSize = true };
    private readonly Button _viewData = new() { Text = "View data file...", AutoSize = true };
    private readonly Button _viewResponses = new() { Text = "View response file...", AutoSize = true };
    private readonly Button _summary = new() { Text = "Summarize data file...", AutoSize = true };
    private readonly Button _extract = new() { Text = "Extract demographics...", AutoSize = true };
    private ICBCData _data;

    public CBCDataFileView()
    {
        _table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
        _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        foreach (var (label, box) in new[] { (new Label { Text = "Format:", AutoSize = true }, _type), (new Label { Text = "Data file:", AutoSize = true }, _dataFile),
                     (_responseLabel, _responseFile), (new Label { Text = "None option:", AutoSize = true }, _none), (new Label { Text = "Responses:", AutoSize = true }, _response) })
        {
            _table.Controls.Add(label);
            _table.Controls.Add(box);
        }
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        buttons.Controls.AddRange(new Control[] { _viewData, _viewResponses, _summary, _extract });
        Controls.Add(buttons);
        Controls.Add(_table);
        _viewData.Click += (s, e) => EditDataFile?.Invoke(_data.GetDataFile());
        _viewResponses.Click += (s, e) => EditResponseFile?.Invoke(_data.GetRespondentFile());
        _summary.Click += (s, e) => SummaryDataFile?.Invoke(_data.GetDataFile());
        _extract.Click += (s, e) => ExtractDemographics?.Invoke(_data.GetDataFile());
    }

    public event Action<string> EditDataFile;
    public event Action<string> EditResponseFile;
    public event Action<string> SummaryDataFile;
    public event Action<string> ExtractDemographics;

    /// <summary>Raised with the change of height the view needs after it was filled.</summary>
    public event HeightChangedHandler HeightChanged;

    public void Initialize(ICBCData data)
    {
        if (_data != null)
        {
            _data.DataFileChanged -= Data_DataFileChanged;
        }
        _data = data;
        _data.DataFileChanged += Data_DataFileChanged;
        ShowData();
    }

    private static TextBox Box() => new() { ReadOnly = true, Dock = DockStyle.Fill };

    private void Data_DataFileChanged(object sender, EventArgs e) => ShowData();

    private void ShowData()
    {
        var type = _data.GetFileType();
        bool dual = type == DataFileTypes.DualCSV;
        _type.Text = type switch { DataFileTypes.CHO => "CHO/CHS file", DataFileTypes.CSV => "Single CSV file", _ => "Design and response CSV files" };
        _dataFile.Text = _data.GetDataFile();
        _responseFile.Text = _data.GetRespondentFile();
        _responseLabel.Visible = _responseFile.Visible = _viewResponses.Visible = dual;
        _none.Text = _data.GetNoneOption() switch { CbcChoiceTaskNoneOption.NoNone => "No none alternative", CbcChoiceTaskNoneOption.NoneOn => "None concept", _ => "Dual-response none" };
        _response.Text = _data.GetResponseType() switch
        {
            CbcChoiceTaskResponseType.PerTask => "One choice per task", CbcChoiceTaskResponseType.BestWorst => "Best and worst per task", _ => "A value per concept"
        };
        _extract.Visible = type == DataFileTypes.CHO;
        _viewData.Enabled = _summary.Enabled = _extract.Enabled = File.Exists(_data.GetDataFile());
        int needed = _table.PreferredSize.Height + _viewData.Height + 12;
        if (needed != Height)
        {
            HeightChanged?.Invoke(this, needed - Height);
        }
    }
}
