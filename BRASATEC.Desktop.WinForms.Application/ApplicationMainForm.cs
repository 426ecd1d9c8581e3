using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The program's main window and its menu: File, Edit, Analysis, Tools and Help. Project windows and views
    /// merge their own menus into it (matched by text, placed by MergeIndex); the main window merges the active MDI child's menu.</summary>
    public class ApplicationMainForm : Form
    {
        private readonly ToolStripSeparator _recentStart = new ToolStripSeparator(), _recentEnd = new ToolStripSeparator();
        private MenuStrip _merged;

        public ApplicationMainForm(MruManager mruManager, bool isMdiContainer)
        {
            MruManager = mruManager;
            IsMdiContainer = isMdiContainer;
            Size = new System.Drawing.Size(1024, 768);
            StartPosition = FormStartPosition.CenterScreen;

            MenuFile = Menu("&File", "menuItemFile");
            MenuEdit = Menu("&Edit", "menuItemEdit");
            MenuAnalysis = Menu("&Analysis", "menuItemAnalysis");
            MenuTools = Menu("&Tools", "menuItemTools");
            MenuHelp = Menu("&Help", "menuItemHelp");
            MenuFile.DropDownItems.AddRange(new ToolStripItem[]
            {
                ItemNew = Item("&New...", Keys.Control | Keys.N), ItemOpen = Item("&Open...", Keys.Control | Keys.O),
                _recentStart, _recentEnd,
                ItemPreferences = Item("&Preferences..."), ItemSignOut = Item("Sign O&ut"), new ToolStripSeparator(), ItemExit = Item("E&xit")
            });
            MenuHelp.DropDownItems.AddRange(new ToolStripItem[] { ItemHelpTopics = Item("&Help Topics", Keys.F1), ItemManual = Item("&Manual") });

            MainMenuStrip = new MenuStrip { Name = "menuMain" };
            MainMenuStrip.Items.AddRange(new ToolStripItem[] { MenuFile, MenuEdit, MenuAnalysis, MenuTools, MenuHelp });
            System.Windows.Forms.Application.Idle += ShowMenus;
            Controls.Add(MainMenuStrip);

            MruManager.Changed += (s, e) => ShowRecentFiles();
            ShowRecentFiles();
        }

        public MruManager MruManager { get; }

        public ToolStripMenuItem MenuFile { get; }
        public ToolStripMenuItem MenuEdit { get; }
        public ToolStripMenuItem MenuAnalysis { get; }
        public ToolStripMenuItem MenuTools { get; }
        public ToolStripMenuItem MenuHelp { get; }

        internal ToolStripMenuItem ItemNew, ItemOpen, ItemPreferences, ItemSignOut, ItemExit, ItemHelpTopics, ItemManual;

        /// <summary>Raised with the file when the user picks a recent file.</summary>
        internal event Action<string> RecentFileClicked;

        private static ToolStripMenuItem Menu(string text, string name) => new ToolStripMenuItem(text) { Name = name };

        private static ToolStripMenuItem Item(string text, Keys keys = Keys.None) => new ToolStripMenuItem(text) { ShortcutKeys = keys };

        private void ShowRecentFiles()
        {
            var items = MenuFile.DropDownItems;
            while (items.IndexOf(_recentEnd) - items.IndexOf(_recentStart) > 1)
                items.RemoveAt(items.IndexOf(_recentStart) + 1);
            var files = MruManager.GetFileList();
            for (int i = 0; i < files.Length; i++)
            {
                var file = files[i];
                var item = new ToolStripMenuItem($"&{i + 1} {Path.GetFileName(file)}") { ToolTipText = file };
                item.Click += (s, e) => RecentFileClicked?.Invoke(file);
                items.Insert(items.IndexOf(_recentEnd), item);
            }
            _recentEnd.Visible = files.Length > 0;
        }

        /// <summary>Mono merges the active child's menu on its own, but its revert keeps hidden an item that a child's item
        /// replaced inside a menu, and its next merge then finds nothing to replace. So when the active child changes, or a
        /// replacing item of its menu stayed unmerged, the main window reverts the merge and each menu's replacements
        /// itself and merges the active child's menu again.</summary>
        private void MergeMenus()
        {
            var child = ActiveMdiChild?.MainMenuStrip;
            if (child == _merged && (child == null || !child.Items.OfType<ToolStripMenuItem>().Any(m => m.DropDownItems.OfType<ToolStripItem>().Any(i => i.MergeAction == MergeAction.Replace))))
                return;
            foreach (var strip in new[] { _merged, child })
                if (strip != null)
                    ToolStripManager.RevertMerge(MainMenuStrip, strip);
            foreach (var menu in MainMenuStrip.Items.OfType<ToolStripMenuItem>())
                ToolStripManager.RevertMerge(menu.DropDown, MainMenuStrip);
            if ((_merged = child) != null)
                ToolStripManager.Merge(child, MainMenuStrip);
        }

        /// <summary>Merges the active child's menu, then shows Edit, Analysis and Tools only while they hold items (merged
        /// ones come and go).</summary>
        private void ShowMenus(object sender, EventArgs e)
        {
            MergeMenus();
            foreach (var menu in new[] { MenuEdit, MenuAnalysis, MenuTools })
                if (menu.Visible != menu.DropDownItems.Count > 0)
                    menu.Visible = menu.DropDownItems.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            System.Windows.Forms.Application.Idle -= ShowMenus;
            base.Dispose(disposing);
        }
    }
}
