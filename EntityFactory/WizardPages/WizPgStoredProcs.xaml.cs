/*
 * Wizard page that finds stored procedures in the database picked earlier in the wizard and starts
 * code generation for one, several or all of them. Whenever its visibility changes it reads the
 * "SelectedDB" shared item into DBName; the discover button points the shared connection at that
 * database, builds a new VMStoredProcItems, publishes it under "StoredProcedures" in the wizard's
 * shared data and enables the page when the list is not empty. Before a generation window opens,
 * the targeted items get GenCodeStatus NONE and IsVisible true; afterwards the list view is
 * refreshed and the show buttons are enabled. The show buttons store a GenStatus in
 * showButtonState, and FilterList turns each item's IsVisible on or off to match it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using EntityFactory.Windows;
using EntityFactory.ViewModels;
using EntityFactory.Database;
using ObjectExtensions;
using PaddedwallDAL;
using MsgBoxEx;
using WpfCommon.Controls;
using WpfCommon;

namespace EntityFactory.WizardPages
{
    public partial class WizPgStoredProcs : WizardPageBase
    {
        #region Singleton Connection
        /// <summary>
        /// Both properties return members of process-wide singletons, so ChangeDatabase below
        /// changes the database for every other user of that connection object.
        /// </summary>
        private FactoryConnectionString EFConnString
        {
            get { return FactoryConnectionStringleton.Instance.EFConnString; }
        }

        private BLL BLL
        {
            get { return BLLSingleton.Instance.BLL; }
        }
        #endregion

        #region Settings
        public VMAppSettings AppSettings
        {
            get { return VMAppSettings.Settings; }
        }
        #endregion

        #region Bindings 
        #region Storedproc
        private VMStoredProcItems storedProcedures = null;
        /// <summary>
        /// Raises a change only when a new collection is assigned, which happens in the constructor
        /// and on discovery.
        /// </summary>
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
        #endregion
        #region DBName
        private VMDbNameItem dbName = null;
        public VMDbNameItem DBName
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
        #endregion
        VMDbNameItems dbNames = null;
        #endregion

        #region Composite Class Name
        private string combinedClassName = string.Empty;
        public string CombinedClassName
        {
            get { return combinedClassName; }
            set
            {
                if (value != combinedClassName)
                {
                    combinedClassName = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region CanEnablePage
        bool canEnablePage = false;
        public bool CanEnablePage
        {
            get { return canEnablePage; }
            set
            {
                if (value != canEnablePage)
                {
                    canEnablePage = value;
                    NotifyPropertyChanged();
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
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion
        #region Show button state
        /// <summary>
        /// Filter chosen by the show buttons; NONE means every item is shown.
        /// </summary>
        GenStatus showButtonState = GenStatus.NONE;
        #endregion

        #region Enable/Disable
        bool canEnableCombo = false;
        public Visibility waiting = Visibility.Collapsed;
        public Visibility Waiting
        {
            get { return waiting; }
            set
            {
                if (value != waiting)
                {
                    waiting = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #region Show Help
        /// <summary>
        /// Computed from the help check box: 1 when checked, 3 otherwise; with no backing field,
        /// CbShowHelp_Click has to raise the change itself.
        /// </summary>
        public int ListViewColSpan
        {
            get { return cbShowHelp.IsChecked == true ? 1 : 3; }
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructor #1
        /// </summary>
        public WizPgStoredProcs()
        {
            InitializeComponent();
            DataContext = this;
            Waiting = Visibility.Collapsed;
        }
        /// <summary>
        /// Constructor #2
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="shortName"></param>
        /// <param name="subtitle"></param>
        public WizPgStoredProcs(string pageName, string shortName, string subtitle)
            : base(pageName, shortName, subtitle)
        {
            // The collection exists before InitializeComponent, so bindings start on an empty list
            // rather than null and Reset can clear it.
            StoredProcedures = new VMStoredProcItems(false);
            InitializeComponent();
            Background = EFGlobals.BrushTransparent;
            DataContext = this;
        }

        protected override void OnVisibleChanged()
        {
            // Read on every visibility change so a database chosen on an earlier page is picked
            // up; the cast requires the shared value to be a VMDbNameItem.
            DBName = ((VMDbNameItem)SharedData.GetItem("SelectedDB").Value);
            // The wizard's next button panel is hidden while this page is visible and shown again
            // when it is not.
            ParentWiz.nextButtonPanel.Visibility = Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public override void UpdateButtons()
        {
        }

        #region Reset the page
        public override void Reset()
        {
            // The null check covers the first constructor, which never creates the collection.
            if (StoredProcedures != null)
            {
                StoredProcedures.Clear();
            }
        }
        #endregion

        #region Event handlers

        #region Loaded Ops
        private void WizardPageBase_Loaded(object sender, RoutedEventArgs e)
        {
            CombinedClassName = "composite class name";
        }
        #endregion

        #region ListView event handlers
        private void lvProcs_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region btnDiscoverProcs_Click 
        private void btnDiscoverProcs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The connection is switched before the new collection is built; any failure,
                // including a null DBName, ends in a message box and leaves the previous list in
                // place.
                EFConnString.ChangeDatabase(DBName.DbName);
                StoredProcedures = new VMStoredProcItems(true);
                // Stored under a key in the wizard's shared data so other pages can read the
                // discovered list.
                ParentWiz.SharedData.AddUpdateItem("StoredProcedures", StoredProcedures);
                CanEnablePage = StoredProcedures.Count > 0;
            }
            catch (Exception ex)
            {
                ex.ShowExMessageBox();
            }
        }
        #endregion
        #endregion

        #region Item selection made via list view

        #region Get Selected Items
        /// <summary>
        /// Returns null, not an empty collection, when nothing is selected, so callers must handle
        /// both.
        /// </summary>
        private VMStoredProcItems GetSelectedItems()
        {
            VMStoredProcItems selected_items = null;
            if (lvProcs.SelectedItems.Count > 0)
            {
                selected_items = new VMStoredProcItems(false);
                selected_items.AddRange(lvProcs.SelectedItems.Cast<VMStoredProcItem>().Select(x => x).ToList());
            }
            return selected_items;
        }
        #endregion


        private void btnGenSelected_Click(object sender, RoutedEventArgs e)
        {
            VMStoredProcItems selectedItems = GetSelectedItems();
            // A null result maps to 0, so nothing happens without a selection.
            switch (selectedItems == null ? 0 : selectedItems.Count)
            {
                case 0:
                    break;
                case 1:
                    // With one item selected there is no confirmation; only that item's status is
                    // reset before the single-item window opens.
                    ResetGenStatusAndMakeVisible(selectedItems);
                    WndGenerateOneStoredProcEntity wnd = new WndGenerateOneStoredProcEntity(selectedItems[0]);
                    wnd.Owner = ParentWindow;
                    wnd.ShowDialog();
                    RefreshListView();
                    EnableShowButtons = true;
                    break;
                default:
                    // True when no item in the whole list has a status above NONE, so the prompt
                    // appears only when earlier results would be discarded; this depends on NONE
                    // being the lowest GenStatus value.
                    bool resetGenCodeStatus = StoredProcedures.Where(x => x.GenCodeStatus > GenStatus.NONE).Count() == 0;
                    if (!resetGenCodeStatus)
                    {
                        resetGenCodeStatus = MessageBoxEx.Show("All generation status indicators will be reset. Continue?", "NOTICE!", MessageBoxButton.YesNo) == MessageBoxResult.Yes ? true : false;
                    }
                    if (resetGenCodeStatus)
                    {
                        // Only the selected items are reset and handed, with the database name, to
                        // the batch window.
                        ResetGenStatusAndMakeVisible(selectedItems);
                        WndGenerateAll wndg = new WndGenerateAll(selectedItems, DBName.DbName);
                        wndg.Owner = ParentWindow;
                        wndg.ShowDialog();
                        RefreshListView();
                        EnableShowButtons = true;
                    }
                    break;
            }
        }

        private void btnGenAll_Click(object sender, RoutedEventArgs e)
        {
            bool resetGenCodeStatus = StoredProcedures.Where(x => x.GenCodeStatus > GenStatus.NONE).Count() == 0;
            if (!resetGenCodeStatus)
            {
                resetGenCodeStatus = MessageBoxEx.Show("All generation status indicators will be reset. Continue?", "NOTICE!", MessageBoxButton.YesNo) == MessageBoxResult.Yes ? true : false;
            }
            if (resetGenCodeStatus)
            {
                // Called with no argument, so every discovered item is reset before the whole list
                // is handed to the batch window.
                ResetGenStatusAndMakeVisible();
                WndGenerateAll wndg = new WndGenerateAll(StoredProcedures, DBName.DbName);
                wndg.Owner = ParentWindow;
                wndg.ShowDialog();
                RefreshListView();
                EnableShowButtons = true;
            }
        }

        private void btnResetGenStatus_Click(object sender, RoutedEventArgs e)
        {
            VMStoredProcItems selectedItems = GetSelectedItems();
            // With no selection GetSelectedItems returns null, and the reset then falls back to
            // every item in the list.
            ResetGenStatusAndMakeVisible(selectedItems);
            RefreshListView();
            EnableShowButtons = false;
        }
        private void ResetGenStatusAndMakeVisible(VMStoredProcItems items = null)
        {
            // A null or empty argument means the whole StoredProcedures list; e.g. with two rows
            // selected only those two are reset.
            items = items == null || items.Count == 0 ? StoredProcedures : items;
            foreach (VMStoredProcItem item in items)
            {
                item.GenCodeStatus = GenStatus.NONE;
                item.IsVisible = true;
            }
        }
        private void RefreshListView()
        {
            // Refreshing the default view makes the list re-read the changed status and visibility
            // of its items.
            ICollectionView itemSourceList = System.Windows.Data.CollectionViewSource.GetDefaultView(StoredProcedures);
            itemSourceList.Refresh();
        }
        /// <summary>
        /// Button handler to show all entities
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            showButtonState = GenStatus.NONE;
            FilterList();
        }
        /// <summary>
        /// Button handler to entities that were successfully generated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            showButtonState = GenStatus.SUCCESS;
            FilterList();
        }
        /// <summary>
        /// Button handler to show entities that generated no code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEmpty_Click(object sender, RoutedEventArgs e)
        {
            showButtonState = GenStatus.EMPTY;
            FilterList();
        }
        /// <summary>
        /// Button hanlder to show entities that failed to generate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFailed_Click(object sender, RoutedEventArgs e)
        {
            showButtonState = GenStatus.FAIL;
            FilterList();
        }
        /// <summary>
        /// Handler to let binding know visibility of help text was changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbShowHelp_Click(object sender, RoutedEventArgs e)
        {
            NotifyPropertyChanged("ListViewColSpan");
        }

        #region FilterList
        private void FilterList()
        {
            foreach (VMStoredProcItem item in StoredProcedures)
            {
                // With showButtonState SUCCESS, an item with FAIL is hidden and one with SUCCESS
                // stays visible; with NONE every item is visible.
                item.IsVisible = showButtonState == item.GenCodeStatus || showButtonState == GenStatus.NONE ? true : false;
            }
        }
        #endregion

        #region InspectItem
        private void MenuInspect_Click(object sender, RoutedEventArgs e)
        {
            // Inspection uses SelectedItem, the first selected row, even when several rows are
            // selected.
            VMStoredProcItem selectedItem = (VMStoredProcItem)lvProcs.SelectedItem;
            WndInspectItem wnd = new WndInspectItem(selectedItem);
            wnd.Owner = ParentWindow;
            wnd.ShowDialog();
        }

        private void MenuInspectCode_Click(object sender, RoutedEventArgs e)
        {
            VMStoredProcItem selectedItem = (VMStoredProcItem)lvProcs.SelectedItem;
            WndInspectCode wnd = new WndInspectCode(selectedItem);
            wnd.Owner = ParentWindow;
            wnd.ShowDialog();
        }
        #endregion

        #endregion
    }
}
