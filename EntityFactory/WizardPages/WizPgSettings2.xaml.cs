/*
 * Backs a wizard page that edits the application settings: database server and credentials,
 * per-tab defaults and a list of editable code snippets. The page binds to itself and exposes the
 * shared VMAppSettings singleton and the factory connection string singleton. Snippet editing
 * keeps the index of the list entry last shown. On each selection change, the edited text is
 * written back into the matching AppSettings property before the newly selected snippet is loaded.
 * On Next, the page makes sure the connection string and BLL singletons exist and pushes the
 * current server, user ID and password into the connection string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EntityFactory.ViewModels;
using WpfCommon.Controls;
using EntityFactory.Database;
using EntityFactory.Windows;
using MsgBoxEx;

namespace EntityFactory.WizardPages
{
	/// <summary>
	/// Interaktionslogik für WizPgSettings2.xaml
	/// </summary>
	public partial class WizPgSettings2 : WizardPageBase
	{
		/// <summary>
		/// Starts at 0, matching the first entry selected in Loaded; it records which list entry
		/// CurrentSnippet was loaded from, so the edited text goes back to the right setting.
		/// </summary>
		int currentSnippetIndex;
		private string currentSnippet;
		public string CurrentSnippet
		{
			get => currentSnippet;
			set
			{
				if (value != currentSnippet)
				{
					currentSnippet = value;
					NotifyPropertyChanged("");
				}
			}
		}

		private string snippetTitle;
		public string SnippetTitle
		{
			get => snippetTitle;
			set
			{
				if (value != snippetTitle)
				{
					snippetTitle = value;
					NotifyPropertyChanged("");
				}
			}
		}

		public VMAppSettings AppSettings => VMAppSettings.Settings;
		public FactoryConnectionString EFConnString => FactoryConnectionStringleton.Instance.EFConnString;

		Dictionary<int, string> snippets = new Dictionary<int, string>();

		public WizPgSettings2()
		{
			this.InitializeComponent();
			// Bindings in the XAML resolve against this page's own properties, such as AppSettings
			// and CurrentSnippet.
			this.DataContext = this;
		}
		public WizPgSettings2(string pageName, string shortName, string subtitle)
			 : base(pageName, shortName, subtitle)
		{
			this.InitializeComponent();
			this.DataContext = this;
			this.Background = new SolidColorBrush(Colors.Transparent);
		}

		protected override void OnVisibleChanged()
		{
			// The Next panel is re-enabled whenever visibility changes, so this page never blocks
			// moving forward.
			this.ParentWiz.nextButtonPanel.IsEnabled = true;
		}
		public override void Reset()
		{
		}
		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			AppSettings.Save();
		}
		private void BtnTestDB_Click(object sender, RoutedEventArgs e)
		{
			// With Windows authentication, both user ID and password are passed as empty strings.
			string un = AppSettings.DBServerUseWindowsAuth ? string.Empty : AppSettings.DBServerUserID;
			string pw = AppSettings.DBServerUseWindowsAuth ? string.Empty : AppSettings.DBServerPassword;
			if (EFConnString == null)
			{
				// The singleton is only created if none exists yet; the test itself uses a
				// separate connection string to master built from the same values.
				FactoryConnectionStringleton.Instance.Init("master", AppSettings.DBServer, "master", false, un, pw);
			}
			BLL bll = new BLL(new FactoryConnectionString("master", AppSettings.DBServer, "master", false, un, pw).ConnectionString);
			string err = bll.TestConnection();
			// An empty or null result from TestConnection means success; any other text is the
			// error shown to the user.
			string msg = string.IsNullOrEmpty(err) ? "Connection is valid" : err;
			string caption = string.IsNullOrEmpty(err) ? "SUCCESS!" : "FAILED!";
			MessageBoxEx.Show(msg, caption);
		}
		private void CbWinAuth_Click(object sender, RoutedEventArgs e)
		{
			if (AppSettings.DBServerUseWindowsAuth)
			{
			}
		}
		public override void ButtonClick(object sender, ref RoutedEventArgs e)
		{
			if (sender is Button)
			{
				Button btn = sender as Button;
				switch (btn.Name)
				{
					case "btnNext":
						if (EFConnString == null)
						{
							// Unlike the test button, this passes the stored user ID and password
							// without checking the Windows authentication flag.
							FactoryConnectionStringleton.Instance.Init("master", AppSettings.DBServer, "master", false, AppSettings.DBServerUserID, AppSettings.DBServerPassword);
						}
						if (BLLSingleton.Instance.BLL == null)
						{
							// The BLL is built from the singleton connection string, so that
							// string must be initialised first.
							BLLSingleton.Instance.Init(FactoryConnectionStringleton.Instance.EFConnString);
						}
						// These run even when the singletons already existed, so server and
						// credential edits made on this page take effect on the shared connection
						// string.
						EFConnString.ChangeServer(AppSettings.DBServer);
						EFConnString.ChangeUserID(AppSettings.DBServerUserID);
						EFConnString.ChangePassword(AppSettings.DBServerPassword);
						break;
				}
				// The click is left unhandled so the wizard can go on processing it.
				e.Handled = false;
			}
		}
		private void BtnMakeDefault_Click(object sender, RoutedEventArgs e)
		{
			AppSettings.SetDefaults(DefaultSetter.ALL);
		}
		private void BtnVMHelp_Click(object sender, RoutedEventArgs e)
		{
			new WndHelpViewmodelSettings { Owner = ParentWindow }.ShowDialog();
		}
		private void LbSnippets_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// set defaults to current snippet before switching displayed snippet
			string item = (string)lbSnippets.Items.GetItemAt(currentSnippetIndex);
			// Entries are matched by prefix; for example "Standard Query Usings" starts with
			// "Standard Query" and maps to CodeSnippetQueryUsings.
			if (item.StartsWith("IDataErrorInfo"))
			{
				// An empty edit box keeps the stored snippet, so clearing the text never wipes a
				// setting.
				AppSettings.CodeSnippetIDataError = string.IsNullOrEmpty(CurrentSnippet) ? AppSettings.CodeSnippetIDataError : CurrentSnippet;
			}
			else if (item.StartsWith("INotifyPropertyChanged"))
			{
				AppSettings.CodeSnippetINotifyProperty = string.IsNullOrEmpty(CurrentSnippet) ? AppSettings.CodeSnippetINotifyProperty : CurrentSnippet;
			}
			else if (item.StartsWith("Standard Query"))
			{
				AppSettings.CodeSnippetQueryUsings = string.IsNullOrEmpty(CurrentSnippet) ? AppSettings.CodeSnippetQueryUsings : CurrentSnippet;
			}
			else if (item.StartsWith("Standard Model"))
			{
				AppSettings.CodeSnippetModelUsings = string.IsNullOrEmpty(CurrentSnippet) ? AppSettings.CodeSnippetModelUsings : CurrentSnippet;
			}
			else if (item.StartsWith("Standard Viewmodel"))
			{
				AppSettings.CodeSnippetViewmodelUsings = string.IsNullOrEmpty(CurrentSnippet) ? AppSettings.CodeSnippetViewmodelUsings : CurrentSnippet;
			}
			// Cleared first so that, if no prefix matches the new title, the box shows nothing
			// instead of the previous snippet.
			CurrentSnippet = string.Empty;
			SnippetTitle = (string)lbSnippets.Items.GetItemAt(lbSnippets.SelectedIndex);
			if (SnippetTitle.StartsWith("IDataErrorInfo"))
			{
				CurrentSnippet = AppSettings.CodeSnippetIDataError;
			}
			else if (SnippetTitle.StartsWith("INotifyPropertyChanged"))
			{
				CurrentSnippet = AppSettings.CodeSnippetINotifyProperty;
			}
			else if (SnippetTitle.StartsWith("Standard Query"))
			{
				CurrentSnippet = AppSettings.CodeSnippetQueryUsings;
			}
			else if (SnippetTitle.StartsWith("Standard Model"))
			{
				CurrentSnippet = AppSettings.CodeSnippetModelUsings;
			}
			else if (SnippetTitle.StartsWith("Standard Viewmodel"))
			{
				CurrentSnippet = AppSettings.CodeSnippetViewmodelUsings;
			}
			// Stored last, so the next selection change writes back into the snippet that is now
			// displayed.
			currentSnippetIndex = lbSnippets.SelectedIndex;
		}
		private void WizardPageBase_Loaded(object sender, RoutedEventArgs e)
		{
			// The guard keeps a repeated Loaded event from adding duplicate entries; Items.Add
			// returns the new index used as the key, so the first entry is keyed 0 and the fifth
			// 4.
			if (snippets.Count == 0)
			{
				snippets.Add(lbSnippets.Items.Add("Standard Query Usings"), "Standard Query Usings");
				snippets.Add(lbSnippets.Items.Add("Standard Model Usings"), "Standard Model Usings");
				snippets.Add(lbSnippets.Items.Add("Standard Viewmodel Usings"), "Standard Viewmodel Usings");
				snippets.Add(lbSnippets.Items.Add("IDataErrorInfo Implementation"), "IDataErrorInfo Implementation");
				snippets.Add(lbSnippets.Items.Add("INotifyPropertyChanged Implementation"), "INotifyPropertyChanged Implementation");
			}
			// Selecting the first entry triggers SelectionChanged, which loads its snippet into
			// the editor.
			this.lbSnippets.SelectedIndex = 0;
		}
		private void BtnDefaultDB_Click(object sender, RoutedEventArgs e)
		{
			SetTabDefaults(DefaultSetter.DB);
		}
		private void BtnDefaultGeneral_Click(object sender, RoutedEventArgs e)
		{
			SetTabDefaults(DefaultSetter.GENERAL);
		}
		private void BtnDefaultModel_Click(object sender, RoutedEventArgs e)
		{
			SetTabDefaults(DefaultSetter.MODELS);
		}
		private void BtnDefaultViewmodel_Click(object sender, RoutedEventArgs e)
		{
			SetTabDefaults(DefaultSetter.VIEWMODELS);
		}
		private void BtnDefaultSnippets_Click(object sender, RoutedEventArgs e)
		{
			SetTabDefaults(DefaultSetter.SNIPPETS);
		}
		/// <summary>
		/// Defaults replace the values in memory only after a Yes answer; they reach storage only
		/// through the save button.
		/// </summary>
		public void SetTabDefaults(DefaultSetter setter)
		{
			string str = "You are about to set this tab's fields to their default values." +
				" This action cannot be undone, but the new values are not saved until you" +
				" click the save button on this wizard page." + Environment.NewLine + Environment.NewLine +
				"Are you sure?";
			if (MessageBoxEx.Show(str, "Set Tab Defaults", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				AppSettings.SetDefaults(setter);
			}
		}

		private void CbNullable_Click(object sender, RoutedEventArgs e)
		{
			// Unchecking nullable also unchecks the .NET Core 3 box; checking it leaves that box
			// as it is.
			if (this.cbNullable.IsChecked == false)
			{
				this.cbNetCore3.IsChecked = false;
			}
		}
	}
}
