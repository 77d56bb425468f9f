/*
 * Wizard page where the user names a class and writes a SELECT query, checks it against the
 * database chosen on an earlier page, and hands it to the generation window. On becoming visible
 * it reads the selected database from SharedData and points the shared connection string at it.
 * The text boxes push their text into ClassName and QueryText, which recolour the error borders
 * and recompute CanSaveAndValidate. Validation has two steps, a NOEXEC compile check and then a
 * zero-row run against the database, and IsValid needs both.
 */
using EntityFactory.Database;
using EntityFactory.ViewModels;
using EntityFactory.Windows;

using MsgBoxEx;

using ObjectExtensions;

using PaddedwallDAL;

using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using WpfCommon.Controls;

namespace EntityFactory.WizardPages
{
	/// <summary>
	/// Interaction logic for WizPgQuery.xaml
	/// </summary>
	public partial class WizPgQuery : WizardPageBase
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


		private string combinedClassName = string.Empty;
		public string CombinedClassName
		{
			get => combinedClassName;
			set
			{
				if (value != combinedClassName)
				{
					combinedClassName = value;
					NotifyPropertyChanged();
				}
			}
		}

		private SolidColorBrush classNameErrorBrush;
		public SolidColorBrush ClassNameErrorBrush
		{
			get => classNameErrorBrush;
			set
			{
				if (value != classNameErrorBrush)
				{
					classNameErrorBrush = value;
					NotifyPropertyChanged();
				}
			}
		}

		private SolidColorBrush queryTextErrorBrush;
		public SolidColorBrush QueryTextErrorBrush
		{
			get => queryTextErrorBrush;
			set
			{
				if (value != queryTextErrorBrush)
				{
					queryTextErrorBrush = value;
					NotifyPropertyChanged();
				}
			}
		}

		private bool isValidSyntax = false;
		public bool IsValidSyntax
		{
			get => isValidSyntax;
			set
			{
				if (value != isValidSyntax)
				{
					isValidSyntax = value;
					NotifyPropertyChanged();
				}
			}
		}

		private bool isValidDB = false;
		public bool IsValidDB
		{
			get => isValidDB;
			set
			{
				if (value != isValidDB)
				{
					isValidDB = value;
					NotifyPropertyChanged();
				}
			}
		}

		private string queryText = string.Empty;
		public string QueryText
		{
			get => queryText;
			set
			{
				if (value != queryText)
				{
					queryText = value;
					NotifyPropertyChanged();
				}
			}
		}

		private string className = string.Empty;
		public string ClassName
		{
			get => className;
			set
			{
				if (value != className)
				{
					className = value;
					NotifyPropertyChanged();
				}

				// Runs even when the value is unchanged, so the red/transparent border is
				// refreshed on every assignment.
				ValidateClassName();
			}
		}

		private bool canSaveAndValidate = false;
		public bool CanSaveAndValidate
		{
			get => canSaveAndValidate;
			set
			{
				if (value != canSaveAndValidate)
				{
					canSaveAndValidate = value;
					NotifyPropertyChanged();
				}

				// Also refreshes the query border on every assignment; the text-changed handlers
				// set this property on each keystroke, so the query border follows edits in either
				// text box.
				ValidateQueryText();
			}
		}

		public Button LastWizButtonClicked => (Button)SharedData.GetItem("LastWizButtonClicked").Value;

		private FactoryConnectionString EFConnString => Singleton<FactoryConnectionStringleton>.Instance.EFConnString;

		private BLL BLL => Singleton<BLLSingleton>.Instance.BLL;

		public VMAppSettings AppSettings => VMAppSettings.Settings;

		/// <summary>
		/// One column while the help box is checked, three otherwise; CbShowHelp_Click raises the
		/// change because this computed property has no setter.
		/// </summary>
		public int ListViewColSpan => cbShowHelp.IsChecked == true ? 1 : 3;

		public bool IsValid => IsValidSyntax && IsValidDB;

		public WizPgQuery()
		{
			InitializeComponent();
		}

		public WizPgQuery(string pageName, string shortName, string subtitle) : base(pageName, shortName, subtitle)
		{
			InitializeComponent();

			Background = EFGlobals.BrushTransparent;
			DataContext = this;
		}

		protected override void OnVisibleChanged()
		{
			if (Visibility == Visibility.Visible)
			{
				// SelectedDB is the key the database selection page writes; the connection string
				// is then switched to that database so later queries run there.
				DBName = (VMDbNameItem)SharedData.GetItem("SelectedDB").Value;

				EFConnString.ChangeDatabase(DBName.DbName);

				ParentWiz.nextButtonPanel.IsEnabled = true;

				// Puts focus on the class-name box only when nothing in this focus scope holds
				// logical focus yet.
				if (FocusManager.GetIsFocusScope(this) && FocusManager.GetFocusedElement(this) == null)
				{
					FocusManager.SetFocusedElement(this, textboxClassName);
				}

				ValidateClassName();
				ValidateQueryText();
			}
		}

		public override void UpdateButtons()
		{
		}

		public override void Reset()
		{
		}

		#region "Data Getters"

		private void ValidateSyntax()
		{
			// execute=false prefixes SET NOEXEC ON, so the server compiles the statement without
			// running it; an error raised by BLL lands in the catch below.
			string normQuery = NormalizeQuery(QueryText, false);
			try
			{
				BLL.ExecuteQueryToDataTable(normQuery);
				IsValidSyntax = true;
			}
			catch (Exception x)
			{
				// On failure IsValidSyntax stays false, and the message shows the exception type,
				// its text and the exact normalized query that was sent.
				string msg = $"{x.GetType().ToString()}{Environment.NewLine}{Environment.NewLine}{x.Message}{Environment.NewLine}{Environment.NewLine}" +
					$"Evaluated (normalized) query:{Environment.NewLine}{Environment.NewLine}{normQuery}";

				MessageBoxEx.Show(msg, "Invalid Syntax");
			}
		}

		/// <summary>
		/// Rewrites a SELECT to return no rows: SELECT, an optional DISTINCT and any TOP clause
		/// (with PERCENT or WITH TIES) are cut off, then SELECT, the kept DISTINCT and TOP(0) go
		/// back in front. Example: 'select distinct top 10 a from t' with execute=false becomes
		/// 'SET NOEXEC ON; SELECT distinct TOP(0) a from t'. Text not matching 'SELECT%' after
		/// trimming, such as one opening with WITH, is returned unchanged.
		/// </summary>
		private string NormalizeQuery(string query, bool execute)
		{
			if (query.TrimStart().IsLike("SELECT%"))
			{
				query = query.TrimStart();
				// Group 1 keeps DISTINCT together with its trailing whitespace so it can be put
				// back as is; the TOP part is dropped so TOP(0) replaces it.
				Match select = Regex.Match(query, @"^SELECT\b\s*(DISTINCT\s+)?(TOP\s*(\([^)]*\)|\d+)(\s+PERCENT)?(\s+WITH\s+TIES)?\s*)?", RegexOptions.IgnoreCase);
				query = query.Substring(select.Length);

				query = $"{(execute ? "" : "SET NOEXEC ON; ")}SELECT {select.Groups[1].Value}TOP(0) {query}";
			}

			return query;
		}

		private void ValidateDB()
		{
			// Guard run before anything touches the database; on rejection IsValidDB stays false.
			if (!EFGlobals.ContainsAcceptableSQL(QueryText, false))
			{
				MessageBoxEx.Show("Query is invalid because it appears to contain destructive SQL (drop, delete, alter, insert, update, attach, or detach clause(s)), and/or no SELECT clause.", "Invalid Query");

				return;
			}

			// The database name is bracket-quoted with any ']' doubled, so a name like a]b becomes
			// [a]]b].
			string use = $"use [{EFConnString.DatabaseName?.Replace("]", "]]")}]; ";
			// execute=true leaves out NOEXEC, so the query really runs, but TOP(0) keeps the
			// result empty.
			string normQuery = NormalizeQuery(QueryText, true);

			string cmd = $"{use}{Environment.NewLine}{normQuery}";

			try
			{
				DataTable dt = BLL.ExecuteQueryToDataTable(cmd);
				IsValidDB = true;
			}
			catch (Exception x)
			{
				string msg = $"{x.GetType().ToString()}{Environment.NewLine}{Environment.NewLine}{x.Message}{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}" +
					$"Evaluated (normalized) query:{Environment.NewLine}{Environment.NewLine}{cmd}";

				MessageBoxEx.Show(msg, "Invalid Query");
			}
		}
		#endregion

		#region "Control Handlers"

		private void CbShowHelp_Click(object sender, RoutedEventArgs e)
		{
			NotifyPropertyChanged("ListViewColSpan");
		}

		private void BtnValidate_Click(object sender, RoutedEventArgs e)
		{
			// Both flags are cleared first so an earlier success never survives a failed rerun;
			// the database check runs only when the syntax check passed.
			IsValidSyntax = false;
			IsValidDB = false;

			ValidateSyntax();

			if (IsValidSyntax == false)
			{
				return;
			}

			ValidateDB();
		}

		private void BtnGenerate_Click(object sender, RoutedEventArgs e)
		{
			// Builds the same USE-prefixed, zero-row command as ValidateDB and passes it with
			// ClassName to the generation window, shown modally.
			string use = $"use [{EFConnString.DatabaseName?.Replace("]", "]]")}]; ";
			string normQuery = NormalizeQuery(QueryText, true);

			string cmd = $"{use}{Environment.NewLine}{normQuery}";

			VMQueryItem query = new VMQueryItem(cmd, ClassName);

			WndGenerateQuery wndGenerateQuery = new WndGenerateQuery(query);
			wndGenerateQuery.ShowDialog();
		}

		private void BtnLoad_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
			{
				InitialDirectory = EFGlobals.SqlQueryPath,
				DefaultExt = ".sql",
				ValidateNames = true,
				Filter = "SQL/Text Files (*.sql)|*.sql|Text files (*.txt)|*.txt",
				Title = "Open Sql Query File",
				Multiselect = false,
				CheckFileExists = true
			};

			if (openFileDialog.ShowDialog(ParentWiz.ParentWindow) == true)
			{
				// The class name comes from the file name without its extension, e.g.
				// Customers.sql gives Customers.
				ClassName = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
				QueryText = File.ReadAllText(openFileDialog.FileName);
			}
		}

		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
			{
				InitialDirectory = EFGlobals.SqlQueryPath,
				DefaultExt = ".sql",
				ValidateNames = true,
				Filter = "SQL Files (*.sql)|*.sql",
				AddExtension = true,
				OverwritePrompt = true,
				Title = "Save Entity Factory Query File"
			};

			if (saveFileDialog.ShowDialog(ParentWiz.ParentWindow) == true)
			{
				string fileName = saveFileDialog.FileName;
				File.WriteAllText(fileName, QueryText);
			}
		}

		private void CanSaveAndValidateCode()
		{
			// Allowed only when ClassName passes IsValidClassName and the trimmed query starts
			// with SELECT in any letter case.
			CanSaveAndValidate = ClassName.IsValidClassName() && QueryText.ToUpper().Trim().StartsWith("SELECT");
		}

		private void TextboxClassName_TextChanged(object sender, TextChangedEventArgs e)
		{
			ClassName = textboxClassName.Text;
			CanSaveAndValidateCode();
		}


		private void TextboxQuery_TextChanged(object sender, TextChangedEventArgs e)
		{
			QueryText = textboxQuery.Text;
			CanSaveAndValidateCode();
		}

		#endregion

		private void ValidateClassName()
		{
			bool validName = ClassName.IsValidClassName();
			ClassNameErrorBrush = validName ? EFGlobals.BrushTransparent : EFGlobals.BrushRed;
		}

		private void ValidateQueryText()
		{
			bool validText = QueryText.Trim().Length > 0;
			QueryTextErrorBrush = validText ? EFGlobals.BrushTransparent : EFGlobals.BrushRed;
		}
	}
}
