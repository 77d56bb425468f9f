/*
 * Builds the main window as a wizard: the constructor loads the XAML, marks this as the
 * application window, then fills Pages with six pages in display order and hands gridMain to
 * ConfigureWizard.
 */
using EntityFactory.WizardPages;

using WpfCommon.Controls;

namespace EntityFactory
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml: the application's window, hosting the wizard's six pages.
	/// </summary>
	public partial class MainWindow : WizardWindowBase
	{
		public MainWindow()
		{
			// Must run before InitWizard, because gridMain is created by the XAML and is null
			// until then.
			InitializeComponent();
			IsAppWindow = true;
			InitWizard();
		}

		/// <summary>
		/// The config argument is not used here.
		/// </summary>
		protected override void InitWizard(WizardConfig config = null)
		{
			Pages.Add(new WizPgIntro("Introduction", "pgIntro", "What Entity Factory does"));
			Pages.Add(new WizPgSettings2("Settings", "pgSettings", "Database connection and code generation settings"));
			Pages.Add(new WizPgSelectDatabase("Select Database", "pgSelectDatabase", "Discover the server's databases and pick one"));
			Pages.Add(new WizPgTablesViews("Tables and Views", "pgTablesViews", "Generate models and viewmodels for tables and views"));
			Pages.Add(new WizPgStoredProcs("Stored Procedures", "pgStoredProcs", "Generate models and viewmodels for stored procedures"));
			Pages.Add(new WizPgQuery("Query", "pgQuery", "Generate a model and viewmodel for a query"));

			ConfigureWizard(gridMain);
		}
	}
}
