/*
 * Backs a wizard page that lists the tables and views of the selected database. From there the
 * user can generate code for one, several or all of them and filter the list by generation status.
 * The selected database is read from the wizard's SharedData under "SelectedDB". After discovery,
 * the item collection is published back under "TablesViews". Generation runs in modal windows;
 * after each one closes, the default collection view is refreshed and the status filter buttons
 * are enabled. Filtering works by setting IsVisible on each item rather than through a view
 * filter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using System.Windows.Data;
using System.Collections.Generic;
using WpfCommon.Controls;
using EntityFactory.Database;
using EntityFactory.ViewModels;
using MsgBoxEx;
using EntityFactory.Windows;
using ObjectExtensions;
using PaddedwallDAL;

namespace EntityFactory.WizardPages
{
	/// <summary>
	/// Interaktionslogik für WizPgTablesViews.xaml
	/// </summary>
	public partial class WizPgTablesViews : WizardPageBase
	{
		/// <summary>
		/// Both are read through singletons on each access, so they reflect whatever the settings
		/// page set up.
		/// </summary>
		FactoryConnectionString EFConnString => FactoryConnectionStringleton.Instance.EFConnString;
		BLL BLL => BLLSingleton.Instance.BLL;

		VMTableViewItems tablesViews = null;
		VMDbNameItem dbName = null;
		VMDbNameItems dbNames = null;

		private string combinedClassName = string.Empty;
		private bool canEnablePage = false;
		private bool enableShowButtons = false;
		/// <summary>
		/// NONE means no filter: every item is shown.
		/// </summary>
		GenStatus showButtonState = GenStatus.NONE;
		private bool canEnableCombo = false;

		public VMAppSettings AppSettings => VMAppSettings.Settings;

		public VMTableViewItems TablesViews
		{
			get => tablesViews;
			set
			{
				if (value != tablesViews)
				{
					tablesViews = value;
					NotifyPropertyChanged("");
				}
			}
		}
		public VMDbNameItem DBName
		{
			get => dbName;
			set
			{
				if (value != dbName)
				{
					dbName = value;
					NotifyPropertyChanged("");
				}
			}
		}
		public string CombinedClassName
		{
			get => combinedClassName;
			set
			{
				if (value != combinedClassName)
				{
					combinedClassName = value;
					NotifyPropertyChanged("");
				}
			}
		}
		public bool CanEnablePage
		{
			get => canEnablePage;
			set
			{
				if (value != canEnablePage)
				{
					canEnablePage = value;
					NotifyPropertyChanged("");
				}
			}
		}
		public bool EnableShowButtons
		{
			get => enableShowButtons;
			set
			{
				if (value != enableShowButtons)
				{
					enableShowButtons = value;
					NotifyPropertyChanged("");
				}
			}
		}
		public Visibility Waiting
		{
			get => waiting;
			set
			{
				if (value != waiting)
				{
					waiting = value;
					NotifyPropertyChanged(""); ;
				}
			}
		}
		public System.Windows.Controls.Button LastWizButtonClicked => (Button)this.SharedData.GetItem("LastWizButtonClicked").Value;

		public int ListViewColSpan
		{
			// With help shown the list spans one column, leaving room beside it; otherwise it
			// spans three. CbShowHelp_Click raises the change, because this value has no setter.
			get => cbShowHelp.IsChecked == true ? 1 : 3;
		}

		public Visibility waiting = Visibility.Collapsed;

		public WizPgTablesViews()
		{
			this.InitializeComponent();
			this.DataContext = this;
			// Only the parameterless constructor sets Waiting; the other leaves it at the field's
			// initial Collapsed value.
			this.Waiting = Visibility.Collapsed;
		}
		public WizPgTablesViews(string pageName, string shortName, string subtitle)
			: base(pageName, shortName, subtitle)
		{
			this.InitializeComponent();
			this.Background = new SolidColorBrush(Colors.Transparent);
			this.DataContext = this;
		}
		protected override void OnVisibleChanged()
		{
			// Reread on every visibility change, so the page follows a database choice changed on
			// an earlier page.
			this.DBName = (VMDbNameItem)this.SharedData.GetItem("SelectedDB").Value;
			switch (LastWizButtonClicked.Name)
			{
				case "Prev":
					break;
				case "Next":
					break;
			}
		}
		public override void UpdateButtons()
		{

		}
		public override void Reset()
		{
			if (this.TablesViews != null)
			{
				TablesViews.Clear();
			}
		}
		private void WizardPageBase_Loaded(object sender, RoutedEventArgs e)
		{
			this.CombinedClassName = "composite class name";
		}
		private void lvProcs_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}
		private void btnDiscoverProcs_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				VMDbNameItem db = (VMDbNameItem)this.SharedData.GetItem("SelectedDB").Value;
				string dbName = db.DbName;
				// The shared connection string is switched to the selected database before the
				// item collection is built, so the new collection is created after the switch.
				EFConnString.ChangeDatabase(dbName);
				TablesViews = new VMTableViewItems(init: true);
				// Publishes the list so other wizard pages can read it from SharedData.
				ParentWiz.SharedData.AddUpdateItem("TablesViews", TablesViews);
				// The page is enabled only when discovery found at least one table or view.
				CanEnablePage = TablesViews.Count > 0;
			}
			catch (Exception ex)
			{
				ex.ShowExMessageBox();
			}
		}
		private VMTableViewItems GetSelectedItems()
		{
			// Returns null, not an empty collection, when nothing is selected; callers treat null
			// as zero items or fall back to the whole list.
			VMTableViewItems selectedItems = null;
			if (lvProcs.SelectedItems.Count > 0)
			{
				selectedItems = new VMTableViewItems(init: false);
				selectedItems.AddRange(lvProcs.SelectedItems.Cast<VMTableViewItem>().Select(x => x).ToList());
			}
			return selectedItems;
		}

		private void btnGenSelected_Click(object sender, RoutedEventArgs e)
		{
			VMTableViewItems selectedItems = GetSelectedItems();
			// A null result counts as zero, so nothing happens without a selection.
			switch (selectedItems?.Count ?? 0)
			{
				case 0:
					break;
				case 1:
					ResetGenStatusAndMakeVisible(selectedItems);
					WndGenerateOneTableEntity wnd = new WndGenerateOneTableEntity(selectedItems[0])
					{
						Owner = this.ParentWindow,
					};
					wnd.ShowDialog();
					RefreshListView();
					EnableShowButtons = true;
					break;
				default:// > 1
					// The prompt appears when any item in the whole list has a GenCodeStatus above
					// zero, although only the selected items are reset below.
					bool shouldContinue = TablesViews.Where(x => x.GenCodeStatus > 0).Count() == 0;
					if (!shouldContinue)
					{
						shouldContinue = MessageBoxEx.Show("All generation status indicators will be reset. Continue?",
					"NOTICE!", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
					}
					if (shouldContinue)
					{
						ResetGenStatusAndMakeVisible(selectedItems);
						WndGenerateAllTables wnd2 = new WndGenerateAllTables(selectedItems)
						{
							Owner = this.ParentWindow,
						};
						wnd2.ShowDialog();
						RefreshListView();
						EnableShowButtons = true;
					}
					break;
			}
		}
		private void btnGenAll_Click(object sender, RoutedEventArgs e)
		{
			// Same check as for multiple selected items: the user is asked only if any item
			// already carries a status above zero.
			bool shouldContinue = TablesViews.Where(x => x.GenCodeStatus > 0).Count() == 0;
			if (!shouldContinue)
			{
				shouldContinue = MessageBoxEx.Show("All generation status indicators will be reset. Continue?",
					"NOTICE!", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
			}
			if (shouldContinue)
			{
				ResetGenStatusAndMakeVisible();
				WndGenerateAllTables wnd = new WndGenerateAllTables(TablesViews)
				{
					Owner = this.ParentWindow,
				};
				wnd.ShowDialog();
				RefreshListView();
				EnableShowButtons = true;
			}
		}
		private void btnResetGenStatus_Click(object sender, RoutedEventArgs e)
		{
			VMTableViewItems selectedItems = GetSelectedItems();
			// With nothing selected, ResetGenStatusAndMakeVisible falls back to every item, so
			// this button then resets the whole list.
			ResetGenStatusAndMakeVisible(selectedItems);
			RefreshListView();
			EnableShowButtons = false;
		}
		private void ResetGenStatusAndMakeVisible(VMTableViewItems items = null)
		{
			// Falls back to the full list for null or empty input; for example, with three
			// selected items only those three are reset, with none all items are.
			items = items != null && items.Count > 0 ? items : TablesViews;
			foreach (VMTableViewItem item in items)
			{
				item.GenCodeStatus = GenStatus.NONE;
				item.IsVisible = true;
			}
		}
		private void RefreshListView()
		{
			var view = CollectionViewSource.GetDefaultView(TablesViews);
			// Refresh makes the list re-read the items so the changed statuses and visibility
			// appear.
			view.Refresh();
		}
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
		private void FilterList()
		{
			foreach (VMTableViewItem item in this.TablesViews)
			{
				// For example, with the state at SUCCESS only SUCCESS items stay visible; with
				// NONE every item is visible whatever its status.
				item.IsVisible = this.showButtonState == item.GenCodeStatus || showButtonState == GenStatus.NONE;
			}
		}

		private void CbShowHelp_Click(object sender, RoutedEventArgs e)
		{
			NotifyPropertyChanged("ListViewColSpan");
		}
		private void MenuInspect_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxEx.Show("Not yet implemented.", "NOT IMPLEMENTED");
		}
		private void MenuInspectCode_Click(object sender, RoutedEventArgs e)
		{
			VMTableViewItem item = lvProcs.SelectedItem as VMTableViewItem;
			WndInspectCode wnd = new WndInspectCode(item)
			{
				Owner = this.ParentWindow,
			};
			wnd.ShowDialog();
		}
	}
}
