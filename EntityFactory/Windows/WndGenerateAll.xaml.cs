/*
 * Lets the user generate code for a whole set of stored procedures at once and then look over the
 * results. The window is its own DataContext, so the XAML binds directly to StoredProcedures,
 * EnableShowButtons and the path settings. The second constructor shows only procedures that
 * return data. Generate calls GenerateFiles on the collection and enables the result buttons. The
 * All, Success, Empty and Failed buttons set each item's IsVisible by comparing it with the item's
 * GenCodeStatus, and Done makes every item visible again before closing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EntityFactory.Database;
using EntityFactory.ViewModels;
using MsgBoxEx;
using PaddedwallDAL;
using WpfCommon;
using WpfCommon.Controls;
using WpfCommon.WPFFolderBrowser;

namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndGenerateAll.xaml
    /// </summary>
    public partial class WndGenerateAll : NotifiableWindow
    {
        #region Variables & Properties

        /// <summary>
        /// Each access goes back to the singleton instance, so the window keeps no copy of the
        /// connection string, the business layer or the settings.
        /// </summary>
        public FactoryConnectionString EFConnString { get { return Singleton<FactoryConnectionStringleton>.Instance.EFConnString; } }
        public BLL BLL { get { return Singleton<BLLSingleton>.Instance.BLL; } }
        VMAppSettings AppSettings { get { return VMAppSettings.Settings; } }

        private VMStoredProcItems storedProcedures = null;
        /// <summary>
        /// Counts only items whose IsVisible is true, so right after the data-returning constructor
        /// it counts procedures with ReturnType.YES, for example 3 out of 10.
        /// </summary>
        public int ProcCount
        {
            get { return StoredProcedures.Where(x => x.IsVisible).Count(); }
        }

        public VMStoredProcItems StoredProcedures
        {
            get { return storedProcedures; }
            set
            {
                if (value != storedProcedures)
                {
                    storedProcedures = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts false and becomes true only after a GenerateFiles call returns without throwing,
        /// so anything bound to it stays off until a generation has run.
        /// </summary>
        private bool enableShowButtons = false;
        public bool EnableShowButtons
        {
            get { return enableShowButtons; }
            set
            {
                if (value != enableShowButtons)
                {
                    enableShowButtons = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// The current result filter: NONE shows every item, and any other value shows only items
        /// with that GenCodeStatus.
        /// </summary>
        GenStatus showButtonState = GenStatus.NONE;
        public string DBName { get; set; }

        #endregion

        #region Constructors & Initialization
        public WndGenerateAll()
        {
            InitializeComponent();
            DataContext = this;
            StoredProcedures = new VMStoredProcItems(init: true);
        }

        /// <summary>
        /// Works on the caller's collection and item objects themselves, so the visibility changes
        /// made here and by the filter buttons land on those items.
        /// </summary>
        public WndGenerateAll(VMStoredProcItems storedProcs, string dbname)
        {
            InitializeComponent();
            DBName = dbname;
            DataContext = this;
            StoredProcedures = storedProcs;
            // Hides every procedure whose ReturnsData is not ReturnType.YES, so such procedures
            // stay in the collection but are not shown.
            foreach (var sp in StoredProcedures)
            {
                sp.IsVisible = sp.ReturnsData == ReturnType.YES;
            }
        }
        private void NotifiableWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Event Handlers

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If GenerateFiles throws, the next two lines are skipped, so EnableShowButtons
                // keeps its value and the list is not refreshed; the catch shows the message
                // together with its stack trace.
                StoredProcedures.GenerateFiles(onlyDataProcs: true);
                EnableShowButtons = true;
                // Refreshes the collection's default view so that changes made to the items during
                // generation are redrawn in the list.
                RefreshListView();
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show($"{ex.Message}\r\n{ex.StackTrace}", "EXCEPTION");
            }
        }

        private void RefreshListView() {
            var cv = CollectionViewSource.GetDefaultView(StoredProcedures);
            cv.Refresh();
        }

        /// <summary>
        /// Returns the folder chosen in the dialog, or currentPath unchanged if the user cancels or
        /// the dialog throws, so callers can always assign the result back.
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
            StoredProcedures.GenSettings.ModelPath = BrowseForFolder(StoredProcedures.GenSettings.ModelPath);
        }

        private void btnVMBrowse_Click(object sender, RoutedEventArgs e)
        {
            StoredProcedures.GenSettings.ViewmodelPath = BrowseForFolder(StoredProcedures.GenSettings.ViewmodelPath);
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            // Sets IsVisible on every item back to true before closing, because the items belong
            // to the caller and would otherwise stay hidden by this window's filters.
            foreach (var o in StoredProcedures)
            {
                o.IsVisible = true;
            }
            DialogResult = true;
        }
        #endregion

        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            this.showButtonState = GenStatus.NONE;
            FilterList();
        }

        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            this.showButtonState = GenStatus.SUCCESS;
            FilterList();
        }

        private void btnEmpty_Click(object sender, RoutedEventArgs e)
        {
            this.showButtonState = GenStatus.EMPTY;
            FilterList();
        }

        private void btnFailed_Click(object sender, RoutedEventArgs e)
        {
            this.showButtonState = GenStatus.FAIL;
            FilterList();
        }

        /// <summary>
        /// Example: with showButtonState FAIL, an item whose GenCodeStatus is SUCCESS is hidden and
        /// a FAIL item is shown; with NONE every item is shown.
        /// </summary>
        private void FilterList()
        {
            foreach (var sp in StoredProcedures)
            {
                sp.IsVisible = showButtonState == sp.GenCodeStatus ||
                               showButtonState == GenStatus.NONE;
            }
        }

        /// <summary>
        /// Keeps the text before the first space, so "Orders.cs 2 KB" gives "Orders.cs"; a name
        /// that starts with a space gives an empty string.
        /// </summary>
        string ParseFileName(string name)
        {
            string[] words = name.Split(' ');
            return words.First().Trim();
        }
        private void BtnViewModelFile_Click(object sender, RoutedEventArgs e)
        {
            // The selected entry's file name is joined to AppSettings.LastModelPath, and the
            // result is opened in a modal viewer.
            string file = ParseFileName(lbModelFiles.SelectedItem as string);
                string path = Path.Combine(AppSettings.LastModelPath, file);
            WndViewFile wnd = new WndViewFile(path);
            wnd.ShowDialog();
        }

        private void BtnViewVMFile_Click(object sender, RoutedEventArgs e)
        {
            string file = ParseFileName(lbVMFiles.SelectedItem as string);
            string path = Path.Combine(AppSettings.LastViewmodelPath, file);
            WndViewFile wnd = new WndViewFile(path);
            wnd.ShowDialog();
        }
    }
}
