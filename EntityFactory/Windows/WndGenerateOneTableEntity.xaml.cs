/*
 * Generates the model and viewmodel source for one table or view and displays the generated files.
 * Creating the window with an item goes through the default constructor first, so
 * InitializeComponent and DataContext are in place before DBName, TvItem and the title are set.
 * GenSettings is built in the Loaded handler and is null until then; Generate and both browse
 * buttons use it. A successful Generate reads the produced files back from the settings' last
 * model and viewmodel paths into ModelFileContent and ViewmodelFileContent for the bound views.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using EntityFactory.Database;
using EntityFactory.ViewModels;
using PaddedwallDAL;
using WpfCommon.Controls;
using WpfCommon.WPFFolderBrowser;

namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndGenerateOneTableEntity.xaml
    /// </summary>
    public partial class WndGenerateOneTableEntity : NotifiableWindow
    {
        #region Variables & Properties
        /// <summary>
        /// These resolve through a shared instance on every access; DBName is read from
        /// EFConnString only once, in the item constructor.
        /// </summary>
        public FactoryConnectionString EFConnString { get { return Singleton<FactoryConnectionStringleton>.Instance.EFConnString; } }
        public BLL BLL { get { return Singleton<BLLSingleton>.Instance.BLL; } }
        public VMAppSettings AppSettings { get { return VMAppSettings.Settings; } }

        private GeneratorSettings genSettings;
        public GeneratorSettings GenSettings
        {
            get { return genSettings; }
            set
            {
                // Notifies bindings only when a different settings object is assigned.
                if (value != genSettings)
                {
                    genSettings = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The table or view being generated; Generate, the status check and the file-name lookups
        /// all read this one object.
        /// </summary>
        private VMTableViewItem tvItem;
        public VMTableViewItem TvItem
        {
            get { return tvItem; }
            set
            {
                if (value != tvItem)
                {
                    tvItem = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string dbName;
        public string DBName
        {
            get { return dbName; }
            set
            {
                if (value != dbName)
                {
                    dbName = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Holds the model file's text with tabs expanded; it changes only when a Generate succeeds
        /// and the item reports a model file.
        /// </summary>
        private string modelFileContent;
        public string ModelFileContent
        {
            get { return modelFileContent; }
            set
            {
                if (value != modelFileContent)
                {
                    modelFileContent = value;
                    NotifyPropertyChanged();
                }
            }

        }

        private string viewmodelFileContent;
        public string ViewmodelFileContent
        {
            get { return viewmodelFileContent; }
            set
            {
                if (value != viewmodelFileContent)
                {
                    viewmodelFileContent = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool modelGenerated;
        public bool ModelGenerated
        {
            get { return modelGenerated; }
            set
            {
                if (value != modelGenerated)
                {
                    modelGenerated = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool viewmodelGenerated;
        public bool ViewmodelGenerated
        {
            get { return viewmodelGenerated; }
            set
            {
                if (value != viewmodelGenerated)
                {
                    viewmodelGenerated = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion

        #region Constructors & Initialization
        public WndGenerateOneTableEntity()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Example: a Title of "Generate", database Shop, schema dbo and item Customers give the
        /// title "Generate (for Shop.dbo.Customers)".
        /// </summary>
        public WndGenerateOneTableEntity(VMTableViewItem item) : this()
        {
            DBName = EFConnString.DatabaseName;
            TvItem = item;
            this.Title = $"{this.Title} (for {DBName}.{item.SchemaName}.{item.ItemName})";
        }
        #endregion

        #region Event Handlers

        private void btnGenerate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The outcome is read from TvItem.GenCodeStatus after the call; any status other than
            // SUCCESS skips the reading and keeps the previous content.
            TvItem.Generate(GenSettings);
            if (TvItem.GenCodeStatus == GenStatus.SUCCESS)
            {
                string content = string.Empty;
                // The model and viewmodel are checked separately, so one can be refreshed while
                // the other keeps its earlier text.
                if (TvItem.ModelGenerated)
                {
                    content = System.IO.File.ReadAllText(Path.Combine(AppSettings.LastModelPath, TvItem.ModelFileName));
                    // Each tab becomes four spaces so the text lines up in the display; for
                    // example, two leading tabs turn into eight spaces.
                    ModelFileContent = content.Replace("\t", "    ");
                }
                if (TvItem.ViewmodelGenerated)
                {
                    content = System.IO.File.ReadAllText(Path.Combine(AppSettings.LastViewmodelPath, TvItem.ViewmodelFileName));
                    ViewmodelFileContent = content.Replace("\t", "    ");
                }
            }
        }


        private void NotifiableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            GenSettings = new GeneratorSettings();
        }

        /// <summary>
        /// Returns the folder picked in the dialog; if the dialog is cancelled or throws,
        /// currentPath comes back unchanged.
        /// </summary>
        private string BrowseForFolder(string currentPath)
        {
            string path = currentPath;
            WPFFolderBrowserDialog dlg = new WPFFolderBrowserDialog();

            try
            {
                if (dlg.ShowDialog(this) == true)
                {
                    path = dlg.FileName;
                }
            }
            catch (Exception)
            {
            }

            return path;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Writes straight into GenSettings, so the next Generate uses the chosen model folder.
            GenSettings.ModelPath = BrowseForFolder(GenSettings.ModelPath);
        }

        private void btnVMBrowse_Click(object sender, RoutedEventArgs e)
        {
            GenSettings.ViewmodelPath = BrowseForFolder(GenSettings.ViewmodelPath);
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            // Closes the modal window with a true result; nothing else is saved here.
            DialogResult = true;
        }

        #endregion
    }
}
