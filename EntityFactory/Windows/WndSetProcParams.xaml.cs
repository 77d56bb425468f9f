/*
 * Lets the user choose which stored procedure parameters are passed as null and run a test
 * execution. The item constructor chains to the parameterless one, so the components and
 * DataContext exist before the item and title are set. Two buttons set PassAsNull on every
 * parameter at once. Execute clears columns returned by an earlier run, shows a wait cursor while
 * the procedure runs, and reports the exception message if it fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using PaddedwallDAL;
using WpfCommon;
using WpfCommon.Controls;
using EntityFactory.ViewModels;
using EntityFactory.Database;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndSetProcParams.xaml
    /// </summary>
    public partial class WndSetProcParams : NotifiableWindow
    {
        public FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;

        string windowTitle = "Set Parameters for";
        public string WindowTitle { get => windowTitle; set { if (value != windowTitle) { windowTitle = value; NotifyPropertyChanged(nameof(WindowTitle)); } } }

        VMStoredProcItem spItem;
        public VMStoredProcItem SpItem { get => spItem; set { if (value != spItem) { spItem = value; NotifyPropertyChanged(nameof(SpItem)); } } }

        public WndSetProcParams()
        {
            InitializeComponent();
            DataContext = this;
        }

        public WndSetProcParams(VMStoredProcItem item) : this()
        {
            SpItem = item;
            WindowTitle = string.Format("{0} {1}.{2}.{3}", WindowTitle, EFConnString.DatabaseName, item.SchemaName, item.ItemName);
        }

        private void btnAsNull_Click(object sender, RoutedEventArgs e)
        {
            TogglePassAsNull(true);
        }

        private void btnNotAsNull_Click(object sender, RoutedEventArgs e)
        {
            TogglePassAsNull(false);
        }

        /// <summary>
        /// Only parameters not already at the target value are changed. For example, with three
        /// parameters of which one already passes null, the "as null" button updates the other two.
        /// </summary>
        private void TogglePassAsNull(bool asNull)
        {
            List<VMParameterItem> items = SpItem.Parameters.Where(x => x.PassAsNull != asNull).ToList();
            foreach ( VMParameterItem parameter in items)
            {
                parameter.PassAsNull = asNull;
            }
        }

        private void btnExecute_Click(object sender, RoutedEventArgs e)
        {
            // Guards against a missing item or column list, so clicking with no item set just
            // shows and hides the wait cursor.
            if (SpItem != null && SpItem.ReturnedColumns != null)
                SpItem.ReturnedColumns.Clear();

            WaitCursor.Show(false);

            if (SpItem != null)
            {
                bool isSuccess = SpItem.Execute();

                if (!isSuccess)
                {
                    // Execute reports failure through its return value, and the reason is read
                    // from ExecuteException.
                    MsgBoxEx.MessageBoxEx.Show(SpItem.ExecuteException.Message, "EXECUTE FAILED");
                }
            }

            // Runs whether or not an item was set or the execution succeeded.
            WaitCursor.Hide();
        }

        private void BtnOkay_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
