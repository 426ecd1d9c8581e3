/*
 * Lists the archived runs the IUtilityManager reports, with their creation time, and shows the
 * selected run's report as plain text converted from the HTML the ViewSettings handler returns.
 * Rename, remove and export act on the single selected run through the manager. The list is
 * reloaded whenever the manager raises UtilitiesChanged, and the selected run is kept by name.
 * Initialize must be called before renaming, removing or exporting, since those paths read
 * _utilities.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using BRASATEC.Files.Archive;

namespace BRASATEC.Desktop.WinForms.HbReg.Utilities
{
	/// <summary>
	/// The utility runs tab: lists the project's archived runs and views, renames, removes and
	/// exports them; the report of a run comes from the ViewSettings handler as HTML.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class UtilityManagerView : UserControl
	{
		/// <summary>
		/// Receives a run name and returns that run's report as HTML.
		/// </summary>
		public delegate string ViewSettingsHandler(string strArchive);
		public event ViewSettingsHandler ViewSettings;

		readonly ListView listRuns = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
		readonly TextBox textReport = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, BackColor = System.Drawing.SystemColors.Window };
		readonly ToolStripButton btnRename = new ToolStripButton("Rename");
		readonly ToolStripButton btnRemove = new ToolStripButton("Remove");
		readonly ToolStripButton btnExport = new ToolStripButton("Export...");
		IUtilityManager _utilities;
		CultureInfo _culture = CultureInfo.CurrentCulture;

		public UtilityManagerView()
		{
			listRuns.Columns.Add("Run", 260);
			listRuns.Columns.Add("Created", 140);
			Size = new System.Drawing.Size(1000, 680);
			var split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
			var tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
			tools.Items.AddRange(new ToolStripItem[] { btnRename, btnRemove, btnExport });
			Controls.Add(split);
			Controls.Add(tools);
			split.Panel1.Controls.Add(listRuns);
			split.Panel2.Controls.Add(textReport);
			split.SplitterDistance = 420;

			listRuns.SelectedIndexChanged += (s, e) => { SetButtons(); ShowReport(); };
			listRuns.AfterLabelEdit += Runs_AfterLabelEdit;
			// LabelEdit is switched on only for the edit started here and off again in
			// Runs_AfterLabelEdit, so a plain click on an item does not start a rename.
			btnRename.Click += (s, e) => { listRuns.LabelEdit = true; Selected?.BeginEdit(); };
			btnRemove.Click += Remove_Click;
			btnExport.Click += Export_Click;
			SetButtons();
		}

		ListViewItem Selected => listRuns.SelectedItems.Count > 0 ? listRuns.SelectedItems[0] : null;

		public void Initialize(IUtilityManager utilities, CultureInfo culture)
		{
			// Unsubscribing from the previous manager keeps its changes from reloading this list.
			if (_utilities != null)
				_utilities.UtilitiesChanged -= Utilities_Changed;
			_utilities = utilities;
			_culture = culture;
			_utilities.UtilitiesChanged += Utilities_Changed;
			LoadList();
		}

		/// <summary>
		/// BeginInvoke queues LoadList on the UI thread without blocking the thread that raised the
		/// event.
		/// </summary>
		private void Utilities_Changed(object sender, EventArgs e)
		{
			// Estimations report new runs from worker threads.
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(LoadList));
			else
				LoadList();
		}

		private void LoadList()
		{
			// The selection is remembered by run name because the items are rebuilt; a run that
			// was renamed or removed leaves nothing selected.
			string selected = Selected?.Text;
			listRuns.Items.Clear();
			foreach (string run in _utilities.ArchiveList)
			{
				UtilityArchiveInfo info = _utilities.GetArchiveInfo(run);
				// A run without archive info gets an empty Created column. "g" is the culture's
				// short date and short time pattern.
				var item = listRuns.Items.Add(new ListViewItem(new[] { run, info == null ? string.Empty : info.Created.ToString("g", _culture) }));
				item.Selected = run == selected;
			}
			ShowReport();
			SetButtons();
		}

		private void SetButtons()
		{
			btnRename.Enabled = btnRemove.Enabled = btnExport.Enabled = Selected != null;
		}

		private void ShowReport()
		{
			// With no selection, or no handler subscribed, the report pane is cleared.
			textReport.Text = Selected == null || ViewSettings == null ? string.Empty : HtmlToText(ViewSettings(Selected.Text));
		}

		/// <summary>Plain-text rendering of the report HTML: block tags become line breaks, cells tabs.</summary>
		private static string HtmlToText(string html)
		{
			// The order of the replacements matters. Style and head blocks go first, with their
			// content, so that content is not left behind as text once tags are stripped.
			string text = Regex.Replace(html, @"<(style|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\r?\n", "\n");
			// Newlines inside pre blocks become <br> so they survive the next step. The pre tags
			// themselves are dropped, since only the inner group is kept.
			text = Regex.Replace(text, @"<pre[^>]*>(.*?)</pre>", m => m.Groups[1].Value.Replace("\n", "<br>"), RegexOptions.Singleline | RegexOptions.IgnoreCase);
			// All other newlines count as HTML whitespace and become spaces.
			text = Regex.Replace(text, @"\n", " ");
			// Line-ending tags become CRLF and cell ends become tabs, so
			// "<tr><td>a</td><td>b</td></tr>" turns into "a\tb\t\r\n" once the remaining tags are
			// removed.
			text = Regex.Replace(text, @"<(br|/p|/tr|/h\d|/table|/li)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"</t[dh]>", "\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<h\d[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]+>", "");
			// Entities are decoded only after the tags are gone, so a decoded "<" is not taken for
			// a tag.
			return WebUtility.HtmlDecode(text).Trim();
		}

		private void Runs_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			// Switched off again so the next click on an item does not start an edit.
			listRuns.LabelEdit = false;
			string oldName = listRuns.Items[e.Item].Text;
			// Label is null when the user leaves the edit without changing it; empty or unchanged
			// names cancel the edit.
			string newName = e.Label?.Trim();
			if (string.IsNullOrEmpty(newName) || newName == oldName)
			{
				e.CancelEdit = true;
				return;
			}
			try
			{
				// The name is used as a file name, so characters that are not valid in file names
				// are refused before the manager is asked.
				if (newName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
					throw new ArgumentException("The name contains characters that are not allowed in a file name.");
				// A false result is treated as a name clash. Both failures end in the catch below,
				// which cancels the edit and shows the message.
				if (!_utilities.RenameArchive(oldName, newName))
					throw new ArgumentException(string.Format("A run named '{0}' already exists.", newName));
				// The manager has reloaded the list; the edit must not rename the new item again.
				e.CancelEdit = true;
				// Reselecting the renamed run also refreshes the report and the buttons.
				listRuns.Items.Cast<ListViewItem>().First(i => i.Text == newName).Selected = true;
			}
			catch (Exception ex)
			{
				e.CancelEdit = true;
				MessageBox.Show(ex.Message, "Rename Run", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void Remove_Click(object sender, EventArgs e)
		{
			// Nothing happens without a selection, or when the user does not confirm.
			string run = Selected?.Text;
			if (run == null || MessageBox.Show(string.Format("Remove the run '{0}'?", run), "Remove Run", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			try
			{
				_utilities.RemoveArchive(run);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Remove Run", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// After a failed remove the list is reloaded so it shows the runs the manager
				// still has.
				LoadList();
			}
		}

		/// <summary>Writes every file of the selected run into a folder named by the run.</summary>
		private void Export_Click(object sender, EventArgs e)
		{
			string run = Selected?.Text;
			// The dialog starts at the folder of the last successful export.
			using (var dialog = new FolderBrowserDialog { Description = "Export the run's files to:", SelectedPath = _utilities.CurrentExportFolder })
			{
				if (run == null || dialog.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					// Files go into a subfolder named after the run. CreateDirectory does nothing
					// if it already exists, and WriteAllText replaces existing files of the same
					// name.
					string folder = Path.Combine(dialog.SelectedPath, run);
					Directory.CreateDirectory(folder);
					// The file list is copied before extracting, and the archive is disposed after
					// the last file is written.
					using (BRASATECArchive archive = _utilities.OpenArchive(run))
						foreach (string entry in archive.FileList.ToList())
							File.WriteAllText(Path.Combine(folder, entry), archive.ExtractFile(entry));
					// Remembered only after every file has been written.
					_utilities.CurrentExportFolder = dialog.SelectedPath;
					MessageBox.Show(string.Format("The files of '{0}' were written to '{1}'.", run, folder), "Export Run", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Export Run", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
	}
}
