using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using Prism.Events;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>What the MDI and SDI programs share: the program's facts, settings, licences, splash, main window and
    /// its File and Help commands.</summary>
    public abstract class WinFormsApplication<TApp, TSettingsIface, TSettings, TSettingsView, TMainForm>
        where TApp : WinFormsApplication<TApp, TSettingsIface, TSettings, TSettingsView, TMainForm>, new()
        where TSettingsIface : class, IWinFormsApplicationSettings
        where TSettings : TSettingsIface, new()
        where TSettingsView : UserControl, IWinFormsAppSettingsView, new()
        where TMainForm : ApplicationMainForm
    {
        /// <summary>How many recent files the File menu lists.</summary>
        public const int RecentFileLimit = 8;

        private static TApp _instance;
        private TSettingsIface _settings;
        private TMainForm _mainForm;
        private ILicenseManager _licenseManager;

        /// <summary>The program; made on first use.</summary>
        public static TApp Instance => _instance ?? (_instance = new TApp());

        public string AppID { get; set; }
        public ProductCode LicenseProductCode { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public Version VersionInfo { get; set; }
        public string HelpFile { get; set; }
        public string ManualFile { get; set; }
        public string HelpBaseTopic { get; set; }
        public string AppSettingsHelpTopic { get; set; }
        public Image SplashBackground { get; set; }
        public SplashInfoItem[] SplashInfo { get; set; }

        /// <summary>The product name of the program's assembly.</summary>
        public string AssemblyProduct =>
            (Assembly.GetEntryAssembly() ?? GetType().Assembly).GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? GetType().Name;

        /// <summary>The settings, loaded on first use.</summary>
        public TSettingsIface AppSettings
        {
            get
            {
                if (_settings == null)
                {
                    var settings = new TSettings();
                    settings.Load();
                    _settings = settings;
                }
                return _settings;
            }
        }

        public IEventAggregator EventAggregator { get; } = new EventAggregator();

        /// <summary>Without a licence from the server every product runs in demonstration mode.</summary>
        public ILicenseManager LicenseManager =>
            _licenseManager ?? (_licenseManager = new global::BRASATEC.Desktop.Licensing.LicenseManager.LicenseManager(new global::BRASATEC.Desktop.Licensing.LicenseManager.Licensing(false), EventAggregator));

        /// <summary>The main window, made on first use.</summary>
        public TMainForm MainForm
        {
            get
            {
                if (_mainForm == null)
                {
                    _mainForm = CreateMainForm(new MruManager(RecentFileLimit, AppSettings.MostRecentlyUsed));
                    InitializeMainForm(_mainForm);
                }
                return _mainForm;
            }
        }

        /// <summary>The user interaction the program was started with.</summary>
        protected IUserInteraction UserInteraction { get; private set; } = new SimpleInterfaceRequest();

        protected abstract TMainForm CreateMainForm(MruManager mruManager);

        protected abstract IWinFormsProjectWizard GetProjectWizard();

        /// <summary>Runs after the wizard closed.</summary>
        protected virtual void PerformPostWizardTasks(IWinFormsProjectWizard wizard) { }

        /// <summary>Runs after the preferences were saved.</summary>
        protected virtual void PerformPostPreferencesTasks() { }

        /// <summary>Runs before the user signs out; set Cancel to stay signed in.</summary>
        protected virtual void UserSigningOutHandler(object sender, CancelEventArgs args) { }

        /// <summary>Creates the project the wizard describes and shows it.</summary>
        protected abstract void CreateProject(IWinFormsProjectWizard wizard);

        /// <summary>Opens and shows the project file; false when it could not be opened.</summary>
        protected abstract bool OpenProject(string projectFileName);

        /// <summary>Closes every open project; false when one stayed open.</summary>
        protected abstract bool CloseProjects();

        /// <summary>Starts the program: splash, settings, licences, the main window, then the project given in
        /// <paramref name="args"/> or the wizard; returns when the main window closed.</summary>
        public void RunApplication(IUserInteraction ui, string[] args)
        {
            UserInteraction = ui ?? UserInteraction;
            System.Windows.Forms.Application.EnableVisualStyles();
            var shown = Stopwatch.StartNew();
            using (var splash = new SplashForm(SplashBackground, SplashInfo))
            {
                splash.Show();
                System.Windows.Forms.Application.DoEvents();
                UpdateLicenses();
                var form = MainForm;
                AppSettings.FormStateManager.Attach(form);
                while (shown.ElapsedMilliseconds < 1500)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(20);
                }
            }
            var file = args?.FirstOrDefault(a => !string.IsNullOrWhiteSpace(a));
            MainForm.Shown += (s, e) =>
            {
                if (file != null)
                    OpenProjectFile(file);
                else if (AppSettings.StartupOption == StartupOption.ShowPage)
                    ShowWizard();
            };
            System.Windows.Forms.Application.Run(MainForm);
        }

        private void UpdateLicenses()
        {
            try
            {
                Task.Run(() => LicenseManager.UpdateLicensesAsync()).Wait(10000);
            }
            catch (AggregateException e)
            {
                Trace.WriteLine(e.InnerException?.Message);
            }
        }

        private void InitializeMainForm(TMainForm form)
        {
            form.Text = Name;
            form.ItemNew.Click += (s, e) => ShowWizard();
            form.ItemOpen.Click += (s, e) => BrowseProject();
            form.RecentFileClicked += file => OpenProjectFile(file);
            form.ItemPreferences.Click += (s, e) => ShowPreferences();
            form.ItemSignOut.Click += (s, e) => SignOut();
            form.ItemExit.Click += (s, e) => form.Close();
            form.ItemHelpTopics.Click += (s, e) => ShowHelpTopic();
            form.ItemManual.Click += (s, e) => ShowManual();
            form.FormClosed += (s, e) =>
            {
                AppSettings.MostRecentlyUsed = form.MruManager.GetFileList();
                AppSettings.Save();
            };
        }

        /// <summary>Shows the wizard, then opens or creates the project the user chose.</summary>
        protected void ShowWizard()
        {
            using (var wizard = GetProjectWizard())
            {
                var result = wizard.ShowDialog(MainForm);
                PerformPostWizardTasks(wizard);
                if (result != DialogResult.OK)
                    return;
                if (wizard.ProjectFile != null)
                    OpenProjectFile(wizard.ProjectFile);
                else
                    CreateProject(wizard);
            }
        }

        private void BrowseProject()
        {
            string filter;
            using (var wizard = GetProjectWizard())
                filter = wizard.ProjectFilter;
            using (var dialog = new OpenFileDialog { Filter = filter?.TrimEnd('|'), InitialDirectory = AppSettings.ProjectFolder, Title = "Open Project" })
                if (dialog.ShowDialog(MainForm) == DialogResult.OK)
                    OpenProjectFile(dialog.FileName);
        }

        private void OpenProjectFile(string file)
        {
            if (!File.Exists(file))
            {
                MainForm.MruManager.Remove(file);
                MessageBox.Show(MainForm, $"The project '{file}' could not be found.", "Open Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (OpenProject(file))
                MainForm.MruManager.Add(file);
        }

        private void ShowPreferences()
        {
            var view = new TSettingsView();
            using (var dialog = new PreferencesForm(view))
            {
                dialog.HelpRequested += (s, e) => ShowHelpTopic(AppSettingsHelpTopic, dialog);
                if (dialog.ShowDialog(MainForm) != DialogResult.OK)
                    return;
                view.Save();
                AppSettings.Save();
                PerformPostPreferencesTasks();
            }
        }

        private void SignOut()
        {
            var args = new CancelEventArgs();
            UserSigningOutHandler(this, args);
            if (!args.Cancel && CloseProjects())
                MessageBox.Show(MainForm, "You have been signed out.", "Sign Out", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ShowManual()
        {
            var manual = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManualFile ?? string.Empty);
            try
            {
                Process.Start(manual);
            }
            catch (Exception e)
            {
                MessageBox.Show(MainForm, $"The manual '{manual}' could not be opened: {e.Message}", ShortName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>Opens the help file at its base topic.</summary>
        public void ShowHelpTopic() => ShowHelpTopic(null, null);

        public void ShowHelpTopic(string topic) => ShowHelpTopic(topic, null);

        /// <summary>Opens the help file at the topic (the base topic when null), owned by <paramref name="owner"/> or the main window;
        /// says so when the help file is not installed.</summary>
        public void ShowHelpTopic(string topic, Control owner)
        {
            var help = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpFile ?? string.Empty);
            if (!File.Exists(help))
                MessageBox.Show(owner ?? MainForm, $"The help file '{help}' is not installed.", ShortName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                Help.ShowHelp(owner ?? MainForm, help, HelpNavigator.Topic, topic ?? HelpBaseTopic);
        }
    }
}
