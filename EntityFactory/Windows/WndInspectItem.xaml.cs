/*
 * Read-only view of an item's SQL text, with the window title extended to identify the item. A
 * stored procedure shows its ProcBody and a table or view shows its QueryText. Each constructor
 * sets the body before calling Init, which adds the item type, database, schema and name to the
 * title.
 */
using System.Windows;
using PaddedwallDAL;
using WpfCommon.Controls;
using EntityFactory.ViewModels;
using EntityFactory.Database;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndInspectItem.xaml
    /// </summary>
    public partial class WndInspectItem : NotifiableWindow
    {
        public FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;
        
        public VMAppSettings AppSettings => VMAppSettings.Settings;

        string itemBody = string.Empty;
        public string ItemBody { get => itemBody; set { if (value != itemBody) { itemBody = value; NotifyPropertyChanged(nameof(ItemBody)); } } }

        string windowTitle = "Inspect Item";
        public string WindowTitle { get => windowTitle; set { if (value != windowTitle) { windowTitle = value; NotifyPropertyChanged(nameof(WindowTitle)); } } }

        /// <summary>
        /// Leaves ItemBody empty and the title at its default.
        /// </summary>
        public WndInspectItem()
        {
            InitializeComponent();
            DataContext = this;
        }

        public WndInspectItem(VMStoredProcItem item)
        {
            InitializeComponent();
            DataContext = this;
            ItemBody = item.ProcBody;
            Init(item);
        }

        public WndInspectItem(VMTableViewItem item)
        {
            InitializeComponent();
            DataContext = this;
            ItemBody = item.QueryText;
            Init(item);
        }

        private void Init(VMBaseGenCode item)
        {
            // Produces "Inspect Item <type> - <database>.<schema>.<name>", built from the
            // XAML-bound default title.
            WindowTitle = string.Format("{0} {1} - {2}.{3}.{4}", WindowTitle, item.ItemType, EFConnString.DatabaseName, item.SchemaName, item.ItemName);
        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
