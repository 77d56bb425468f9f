/*
 * Dialog that generates code for a single query item and then shows the files it produced. The
 * item constructor binds the window to itself, records the current database name and appends the
 * item name to the title. The generator settings are created only when the Loaded event fires, so
 * GenSettings is null until the window has loaded. The browse buttons put the chosen folder into
 * the settings, which persist it. Generate passes the settings to the item and, on success, reads
 * each produced file back from the saved folders and shows it with tabs widened.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using PaddedwallDAL;
using WpfCommon.Controls;
using WpfCommon.WPFFolderBrowser;
using EntityFactory.ViewModels;
using EntityFactory.Database;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndGenerateQuery.xaml
    /// </summary>
    public partial class WndGenerateQuery : NotifiableWindow
    {
        /// <summary>
        /// Both connection string and data layer come from process-wide singletons, so every window
        /// reads the same instances.
        /// </summary>
        public FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;
        public BLL BLL => Singleton<BLLSingleton>.Instance.BLL;

        public VMAppSettings AppSettings => VMAppSettings.Settings;

        GeneratorSettings genSettings;
        public GeneratorSettings GenSettings { get => genSettings; set { if (value != genSettings) { genSettings = value; NotifyPropertyChanged(nameof(GenSettings)); } } }

        VMQueryItem queryItem;
        public VMQueryItem QueryItem { get => queryItem; set { if (value != queryItem) { queryItem = value; NotifyPropertyChanged(nameof(QueryItem)); } } }

        string dbName;
        public string DBName { get => dbName; set { if (value != dbName) { dbName = value; NotifyPropertyChanged(nameof(DBName)); } } }

        string modelFileContent = string.Empty;
        public string ModelFileContent { get => modelFileContent; set { if (value != modelFileContent) { modelFileContent = value; NotifyPropertyChanged(nameof(ModelFileContent)); } } }

        string viewmodelFileContent = string.Empty;
        public string ViewmodelFileContent { get => viewmodelFileContent; set { if (value != viewmodelFileContent) { viewmodelFileContent = value; NotifyPropertyChanged(nameof(ViewmodelFileContent)); } } }

        bool modelGenerated;
        public bool ModelGenerated { get => modelGenerated; set { if (value != modelGenerated) { modelGenerated = value; NotifyPropertyChanged(nameof(ModelGenerated)); } } }

        bool viewmodelGenerated;
        public bool ViewmodelGenerated { get => viewmodelGenerated; set { if (value != viewmodelGenerated) { viewmodelGenerated = value; NotifyPropertyChanged(nameof(ViewmodelGenerated)); } } }

        /// <summary>
        /// Sets neither DataContext nor QueryItem; the item constructor is the one that prepares
        /// the window for generating.
        /// </summary>
        public WndGenerateQuery()
        {
            InitializeComponent();
        }

        public WndGenerateQuery(VMQueryItem item)
        {
            InitializeComponent();
            DataContext = this;

            DBName = EFConnString.DatabaseName;
            QueryItem = item;

            // Extends the title set in XAML, so a title of "Generate" and an item named Orders
            // give "Generate (for Orders)".
            Title = string.Format("{0} (for {1})", Title, item.ItemName);
        }

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            QueryItem.Generate(GenSettings);

            if ( QueryItem.GenCodeStatus == GenStatus.SUCCESS)
            {
                string fileContent = string.Empty;

                // Show the generated model class, if any.
                if ( QueryItem.ModelGenerated)
                {
                    // Reads from LastModelPath instead of GenSettings.ModelPath; the two match
                    // because setting ModelPath also writes LastModelPath.
                    fileContent = File.ReadAllText(Path.Combine(AppSettings.LastModelPath, QueryItem.ModelFileName));
                    // Only the displayed copy has its tabs turned into four spaces; the file on
                    // disk is left as generated.
                    ModelFileContent = fileContent.Replace("\t", "    ");
                }

                // Show the generated viewmodel class, if any.
                if ( QueryItem.ViewmodelGenerated)
                {
                    fileContent = File.ReadAllText(Path.Combine(AppSettings.LastViewmodelPath, QueryItem.ViewmodelFileName));
                    ViewmodelFileContent = fileContent.Replace("\t", "    ");
                }
            }
        }

        private void NotifiableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            GenSettings = new GeneratorSettings();
        }

        /// <summary>
        /// Returns currentPath unchanged when the dialog is cancelled or throws. Assigning it back
        /// then leaves the setting equal to its old value, so nothing is saved.
        /// </summary>
        private string BrowseForFolder(string currentPath)
        {
            string pathName = currentPath;

            WPFFolderBrowserDialog folderBrowser = new WPFFolderBrowserDialog();

            try
            {
                if (folderBrowser.ShowDialog(this) == true)
                {
                    // Get the chosen folder path name.
                    pathName = folderBrowser.FileName;
                }

            }
            catch (Exception)
            {
                // Exceptions swallowed.
            }

            return pathName;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            GenSettings.ModelPath = BrowseForFolder(GenSettings.ModelPath);
        }

        private void btnVMBrowse_Click(object sender, RoutedEventArgs e)
        {
            GenSettings.ViewmodelPath = BrowseForFolder(GenSettings.ViewmodelPath);
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
