/*
 * Shows the generated model and viewmodel files for a table, view or stored procedure item. Both
 * typed constructors bind the window to itself and hand the item to Init. Init extends the title
 * with the database, schema and item name, then loads each file whose name is set and exists. If a
 * name is empty or the file is missing, the window shows a fixed message in place of the content.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

using PaddedwallDAL;
using WpfCommon.Controls;
using EntityFactory.ViewModels;
using EntityFactory.Database;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndInspectCode.xaml
    /// </summary>
    public partial class WndInspectCode : NotifiableWindow
    {
        public FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;

        string windowTitle = "Inspect Generated File(s)";
        public string WindowTitle { get => windowTitle; set { if (value != windowTitle) { windowTitle = value; NotifyPropertyChanged(nameof(WindowTitle)); } } }

        string modelFileContent = string.Empty;
        public string ModelFileContent { get => modelFileContent; set { if (value != modelFileContent) { modelFileContent = value; NotifyPropertyChanged(nameof(ModelFileContent)); } } }

        string viewmodelFileContent = string.Empty;
        public string ViewmodelFileContent { get => viewmodelFileContent; set { if (value != viewmodelFileContent) { viewmodelFileContent = value; NotifyPropertyChanged(nameof(ViewmodelFileContent)); } } }

        VMBaseGenCode item;
        public VMBaseGenCode Item { get => item; set { if (value != item) { item = value; NotifyPropertyChanged(nameof(Item)); } } }

        public WndInspectCode()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// This is a convenience constructor.
        /// </summary>
        public WndInspectCode(string mFileName, string vmFileName)
        {
            InitializeComponent();
            DataContext = this;
        }

        public WndInspectCode(VMTableViewItem item)
        {
            InitializeComponent();
            DataContext = this;
            Init(item);
        }

        public WndInspectCode(VMStoredProcItem item)
        {
            InitializeComponent();
            DataContext = this;
            Init(item);
        }

        /// <summary>
        /// Appends to the current WindowTitle rather than rebuilding it, so a second call adds the
        /// suffix again. For example, database Sales, schema dbo and item Orders give "Inspect
        /// Generated File(s) - Sales.dbo.Orders".
        /// </summary>
        public void Init(VMBaseGenCode item)
        {
            this.Item = item;
            WindowTitle = string.Format("{0} - {1}.{2}.{3}", WindowTitle, EFConnString.DatabaseName, this.Item.SchemaName, this.Item.ItemName);
            // The file names are used as complete paths, not combined with a folder. Checking
            // existence first means a missing file shows the message instead of throwing from
            // ReadAllText.
            var isModelFile = !string.IsNullOrEmpty(Item.ModelFileName) && File.Exists(Item.ModelFileName);

            ModelFileContent = isModelFile ? File.ReadAllText(Item.ModelFileName) : "Model filename not specified or file was not found";

            var isVMFile = !string.IsNullOrEmpty(Item.ViewmodelFileName) && File.Exists(Item.ViewmodelFileName);
            ViewmodelFileContent = isVMFile ? File.ReadAllText(Item.ViewmodelFileName) : "Viewmodel filename not specified or file was not found";
        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
