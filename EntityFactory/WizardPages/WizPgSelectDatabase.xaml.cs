/*
 * Wizard page for choosing the database that later pages work against. Discovering builds a new
 * name list, clears the selection and publishes both to SharedData under 'ExistingDatabases' and
 * 'SelectedDB', while a combo selection republishes 'SelectedDB'. After either change the Next
 * panel is re-evaluated and the tables/views and stored-procedure pages are reset so they do not
 * keep data from another database.
 */
using EntityFactory.Database;
using EntityFactory.ViewModels;

using MsgBoxEx;

using PaddedwallDAL;

using System.Linq;
using System.Windows;
using System.Windows.Media;

using WpfCommon.Controls;

namespace EntityFactory.WizardPages
{
	/// <summary>
	/// Interaction logic for WizPgSelectDatabase.xaml
	/// </summary>
	public partial class WizPgSelectDatabase : WizardPageBase
	{
		private VMDbNameItem dbName = null;
		public VMDbNameItem DBName
		{
			get => dbName;
			set
			{
				if (value != dbName)
				{
					dbName = value;
					NotifyPropertyChanged();
				}
			}
		}

		private VMDbNameItems dbNames = null;
		public VMDbNameItems DBNames
		{
			get => dbNames;
			set
			{
				if (value != dbNames)
				{
					dbNames = value;
					NotifyPropertyChanged();

					NotifyPropertyChanged("CanEnableCombo");
				}
			}
		}

		/// <summary>
		/// The combo is enabled only with a non-null, non-empty list; the DBNames setter raises
		/// this change because the property has no setter of its own.
		/// </summary>
		public bool CanEnableCombo => DBNames != null && DBNames.Count > 0;

		public FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;

		public BLL BLL => Singleton<BLLSingleton>.Instance.BLL;

		public VMAppSettings AppSettings => VMAppSettings.Settings;

		public WizPgSelectDatabase()
		{
			InitializeComponent();

			DataContext = this;
		}

		public WizPgSelectDatabase(string pageName, string shortName, string subtitle) : base(pageName, shortName, subtitle)
		{
			InitializeComponent();

			Background = new SolidColorBrush(Colors.Transparent);
			DataContext = this;
		}

		protected override void OnVisibleChanged()
		{
			UpdateButtons();
		}

		#region "IWizardPage"
		public override void UpdateButtons()
		{
			base.UpdateButtons();

			// Next stays disabled while DBName is null.
			ParentWiz.nextButtonPanel.IsEnabled = DBName != null;
		}
		#endregion

		private void WizardPageBase_Loaded(object sender, RoutedEventArgs e)
		{

		}

		public override void Reset()
		{
		}

		#region "Control Handlers"

		private void BtnDiscoverDB_Click(object sender, RoutedEventArgs e)
		{
			if (EFConnString == null)
			{
				MessageBoxEx.Show("The connectionstring and/or bll are not initialized.", "CRITICAL ERROR");
				return;
			}

			DBNames = new VMDbNameItems();
			DBName = null;

			// Index -1 clears the combo; if an item was selected, this raises
			// ComboNames_SelectionChanged, which stores a null SelectedDB.
			comboNames.SelectedIndex = -1;

			SharedData.AddUpdateItem("ExistingDatabases", DBNames);
			SharedData.AddUpdateItem("SelectedDB", null);

			UpdateButtons();

			ResetSubsequentPages();
		}

		private void ComboNames_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// A negative index means no selection, stored as a null SelectedDB.
			if (comboNames.SelectedIndex >= 0)
			{
				VMDbNameItem dbn = (VMDbNameItem)comboNames.SelectedItem;

				SharedData.AddUpdateItem("SelectedDB", dbn);
			}
			else
			{
				SharedData.AddUpdateItem("SelectedDB", null);
			}

			UpdateButtons();
			ResetSubsequentPages();
		}

		private void ResetSubsequentPages()
		{
			// Pages are looked up by ShortName; a page that is not found is skipped, and each one
			// found has its Reset called.
			WizardPageBase pgTableViews = ParentWiz.Pages.FirstOrDefault(x => x.ShortName == "pgTablesViews");
			if (pgTableViews != null)
			{
				pgTableViews.Reset();
			}

			WizardPageBase pgStoredProcs = ParentWiz.Pages.FirstOrDefault(x => x.ShortName == "pgStoredProcs");
			if (pgStoredProcs != null)
			{
				pgStoredProcs.Reset();
			}
		}
		#endregion
	}
}
