/*
 * Builds the HB-Reg preferences page in code and moves values between its controls and
 * HbRegApplication.Instance.AppSettings. The Load handler copies the stored settings into the
 * controls, and Save copies the controls back into the settings object. Neither writes the
 * settings file. Each output-file checkbox keeps its settings key in Tag, so both directions loop
 * over the checkboxes without naming each option.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Forms.Controls;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>The HB-Reg page of the preferences dialog.</summary>
	[ExcludeFromCodeCoverage]
	public class ApplicationSettingsView : UserControl, IWinFormsAppSettingsView
	{
		/// <summary>
		/// Each entry pairs a settings key with the checkbox text; the key must be the name of one
		/// of the bool fields that the settings' file option methods look up by name.
		/// </summary>
		static readonly string[][] FileOptions =
		{
			new[] { "CSV", "Point estimates (.csv)" }, new[] { "DRA", "Random draws (draws.csv)" },
			new[] { "STD", "Standard deviations (.csv)" }, new[] { "PRC", "Prior covariances (.csv)" },
			new[] { "ALP", "Alpha (upper-level means) (.csv)" }, new[] { "COV", "Covariances (.csv)" },
			new[] { "LOG", "Estimation log (.txt)" },
		};

		readonly FolderBrowser folderProject = new FolderBrowser { BrowseDialogTitle = "Project Folder" };
		readonly FontSelectionView viewFontSelector = new FontSelectionView();
		readonly CsvCulturePicker pickLocale = new CsvCulturePicker();
		ComboBox cbStartupOption = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly VersionUpdateOptionView viewUpdateCheckOption = new VersionUpdateOptionView();
		/// <summary>
		/// One checkbox per FileOptions entry, in the same order, with the key stored in Tag for
		/// Save and Load.
		/// </summary>
		readonly CheckBox[] ckFiles = FileOptions.Select(f => new CheckBox { Text = f[1], AutoSize = true, Tag = f[0] }).ToArray();
		readonly RadioButton rdGraphNormal = new RadioButton { Text = "Current draws", AutoSize = true };
		readonly RadioButton rdGraphExpAverages = new RadioButton { Text = "Exponential moving averages", AutoSize = true };

		public ApplicationSettingsView()
		{
			Size = new Size(520, 400);
			int y = 8;
			// Places the label at x 8 and the control at x 170, then moves y down by the height
			// plus 8; the five 24-high rows start at y 8, 40, 72, 104 and 136, leaving y at 168,
			// where the file group starts.
			Action<string, Control, int> row = (label, control, height) =>
			{
				Controls.Add(new Label { Text = label, Location = new Point(8, y + 4), AutoSize = true });
				control.SetBounds(170, y, 340, height);
				Controls.Add(control);
				y += height + 8;
			};
			row("Project folder:", folderProject, 24);
			row("Data editor font:", viewFontSelector, 24);
			row("CSV data format:", pickLocale, 24);
			row("At startup:", cbStartupOption, 24);
			row("Updates:", viewUpdateCheckOption, 24);
			var files = new GroupBox { Text = "Optional output files", Location = new Point(8, y), Size = new Size(502, 150) };
			for (int i = 0; i < ckFiles.Length; i++)
			{
				// Two columns 245 apart and rows 30 apart: checkbox 0 is at (10,20), 1 at
				// (255,20), 2 at (10,50), and the seventh alone at (10,110).
				ckFiles[i].Location = new Point(10 + 245 * (i % 2), 20 + 30 * (i / 2));
				files.Controls.Add(ckFiles[i]);
			}
			Controls.Add(files);
			// Placed 160 below the file group's top, which leaves a 10-pixel gap under that
			// 150-high group.
			var graph = new GroupBox { Text = "Graph data", Location = new Point(8, y + 160), Size = new Size(502, 55) };
			rdGraphNormal.Location = new Point(10, 22);
			rdGraphExpAverages.Location = new Point(255, 22);
			graph.Controls.AddRange(new Control[] { rdGraphNormal, rdGraphExpAverages });
			Controls.Add(graph);
			Load += ApplicationSettingsView_Load;
		}

		/// <summary>Copies every control's state back into the shared settings object.</summary>
		public void Save()
		{
			var settings = HbRegApplication.Instance.AppSettings;

			// The folder is trimmed both when it is shown and when it is saved.
			settings.ProjectFolder = folderProject.Folder.Trim();
			settings.DataEditorFont = viewFontSelector.Font;
			settings.CurrentCulture = pickLocale.CurrentCulture;
			// SelectedValue holds a StartupOption only after the Load handler has filled the combo
			// with the enum values.
			settings.StartupOption = (StartupOption)cbStartupOption.SelectedValue;
			settings.UpdateCheckOption = viewUpdateCheckOption.Option;
			foreach (var ck in ckFiles)
				settings.SetFileOption((string)ck.Tag, ck.Checked);
			// Only the moving-average choice saves as ExpAverages; anything else saves as Normal.
			settings.GraphData = rdGraphExpAverages.Checked ? GraphData.ExpAverages : GraphData.Normal;
		}

		private void ApplicationSettingsView_Load(object sender, EventArgs e)
		{
			var settings = HbRegApplication.Instance.AppSettings;

			folderProject.Folder = settings.ProjectFolder.Trim();
			viewFontSelector.Font = settings.DataEditorFont;
			pickLocale.CurrentCulture = settings.CurrentCulture;
			// The list is filled before SelectedValue is set, so the stored option can be matched.
			ComboBoxHelper<StartupOption>.CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());
			cbStartupOption.SelectedValue = settings.StartupOption;
			viewUpdateCheckOption.Option = settings.UpdateCheckOption;
			// The same Tag keys used by Save select which stored option each checkbox shows.
			foreach (var ck in ckFiles)
				ck.Checked = settings.GetFileOption((string)ck.Tag);
			rdGraphNormal.Checked = settings.GraphData == GraphData.Normal;
			rdGraphExpAverages.Checked = settings.GraphData == GraphData.ExpAverages;
		}
	}
}
