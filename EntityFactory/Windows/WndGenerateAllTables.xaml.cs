/*
 * Code-behind for a window that runs file generation over a set of table and view items and lets
 * the user inspect the generated files. Constructor #2 builds its own VMTableViewItems holding
 * only the caller's items whose ReturnsData is ReturnType.YES, and the window binds to itself. The
 * generate button calls GenerateFiles on that collection, enables the show buttons and refreshes
 * the list's default view. The browse buttons write chosen folders into TablesViews.GenSettings,
 * and the view buttons open the file named by the selected list box entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfCommon.Controls;
using WpfCommon.WPFFolderBrowser;
using EntityFactory.Database;
using ObjectExtensions;
using EntityFactory.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WpfCommon;
using PaddedwallDAL;
using System.Data;

namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndGenerateAllTables.xaml
    /// </summary>
    public partial class WndGenerateAllTables : NotifiableWindow
    {
        #region Factory Connection String  
        /// <summary>
        /// Each read goes through the singleton's Instance, so every caller shares one connection
        /// object; constructor #2 reads its DatabaseName.
        /// </summary>
        public FactoryConnectionString EFConnString { get { return FactoryConnectionStringleton.Instance.EFConnString; } }
        #endregion

        #region BLL 
        public BLL BLL { get { return BLLSingleton.Instance.BLL; } }
        #endregion

        #region AppSettings
        public VMAppSettings AppSettings { get { return VMAppSettings.Settings; } }
        #endregion

        #region TablesViews 
        VMTableViewItems tablesViews = null;
        public VMTableViewItems TablesViews
        {
            get
            {
                return tablesViews;
            }
            set
            {
                if (value != tablesViews)
                {
                    tablesViews = value;
                    // Raising the change lets bindings switch to a replacement collection; changes
                    // inside the collection are not signalled here.
                    NotifyPropertyChanged("TablesViews");
                }
            }
        }
        #endregion

        #region EnableShowButtons
        bool enableShowButtons = false;
        public bool EnableShowButtons
        {
            get { return enableShowButtons; }
            set
            {
                if (value != enableShowButtons)
                {
                    enableShowButtons = value;
                    NotifyPropertyChanged("EnableShowButtons");
                }
            }
        }
        #endregion

        public string DBName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public WndGenerateAllTables()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Constructor #2
        /// </summary>
        /// <param name="tablesviews">VMTableViewItems</param>
        public WndGenerateAllTables(VMTableViewItems tablesviews)
        {
            // DBName is a plain auto-property with no change notification, so it is set before
            // InitializeComponent, while bindings are first evaluated.
            DBName = EFConnString.DatabaseName;
            InitializeComponent();
            DataContext = this;
            // A separate collection is built so the caller's list is not altered; from three items
            // where one has another ReturnsData value, two are added.
            TablesViews = new VMTableViewItems(false);
            TablesViews.AddRange(tablesviews.Where(x => x.ReturnsData == ReturnType.YES).ToList());
        }
        #region Loaded 
        private void NotifiableWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region btnGenerate_Click
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            TablesViews.GenerateFiles();
            EnableShowButtons = true;
            // Refreshing the default view makes the bound list re-read its items after generation
            // changed them.
            RefreshListView();
        }
        #endregion

        private void RefreshListView()
        {
            ICollectionView itemSourceList = System.Windows.Data.CollectionViewSource.GetDefaultView(TablesViews);
            itemSourceList.Refresh();
        }

        #region BrowseForFolder
        /// <summary>
        /// Returns currentPath unchanged when the dialog is cancelled or throws, so the browse
        /// handlers reassign the old value in those cases.
        /// </summary>
        private string BrowseForFolder(string currentPath)
        {
            string path = currentPath;
            WPFFolderBrowserDialog ofd = new WPFFolderBrowserDialog();

            try
            {
                if (ofd.ShowDialog(this) == true)
                {
                    path = ofd.FileName;
                }
            }
            catch (Exception)
            {

            }
            return path;
        }
        #endregion

        #region Browse-btn Handlers

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            TablesViews.GenSettings.ModelPath = BrowseForFolder(TablesViews.GenSettings.ModelPath);
        }

        private void btnVMBrowse_Click(object sender, RoutedEventArgs e)
        {
            TablesViews.GenSettings.ViewmodelPath = BrowseForFolder(TablesViews.GenSettings.ViewmodelPath);
        }
        #endregion

        #region Done 
        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            // Every item is made visible again before the dialog closes with a true result.
            foreach (VMTableViewItem item in TablesViews)
            {
                item.IsVisible = true;
            }
            DialogResult = true;
        }
        #endregion

        /// <summary>
        /// Keeps only the text before the first space, so an entry "Foo.cs 12" gives "Foo.cs".
        /// </summary>
        private string ParseFileName(string name)
        {
            string[] parts = name.Split(' ');
            return parts[0].Trim();
        }

        private void BtnViewModelFile_Click(object sender, RoutedEventArgs e)
        {
            // The folder comes from AppSettings.LastModelPath, not from
            // TablesViews.GenSettings.ModelPath set by the browse button.
            string fileName = ParseFileName((string)lbModelFiles.SelectedItem);
            string fileToOpen = System.IO.Path.Combine(AppSettings.LastModelPath, fileName);
            WndViewFile wnd = new WndViewFile(fileToOpen);
            wnd.ShowDialog();
        }

        private void BtnViewVMFile_Click(object sender, RoutedEventArgs e)
        {
            string fileName = ParseFileName((string)lbVMFiles.SelectedItem);
            string fileToOpen = System.IO.Path.Combine(AppSettings.LastViewmodelPath, fileName);
            WndViewFile wnd = new WndViewFile(fileToOpen);
            wnd.ShowDialog();
        }

        private void LbModelFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
