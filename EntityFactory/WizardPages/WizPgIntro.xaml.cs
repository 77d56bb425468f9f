/*
 * Intro page of the wizard: it binds to itself so its markup can read the shared application
 * settings, and it enables the Next panel whenever its visibility changes.
 */
using EntityFactory.ViewModels;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using WpfCommon.Controls;

namespace EntityFactory.WizardPages
{
	/// <summary>
	/// Interaction logic for WizPgIntro.xaml
	/// </summary>
	public partial class WizPgIntro : WizardPageBase
	{
		public VMAppSettings AppSettings => VMAppSettings.Settings;

		/// <summary>
		/// Collapsed when CompanyNotice is null or empty, so the notice area takes no space; any
		/// text makes it visible.
		/// </summary>
		public Visibility ShowCompanyNotice => string.IsNullOrEmpty(AppSettings.CompanyNotice) ? Visibility.Collapsed : Visibility.Visible;

		public WizPgIntro()
		{
			InitializeComponent();

			DataContext = this;
		}

		public WizPgIntro(string pageName, string shortName, string subtitle) : base(pageName, shortName, subtitle)
		{
			InitializeComponent();

			Background = new SolidColorBrush(Colors.Transparent);
			DataContext = this;
		}

		protected override void OnVisibleChanged()
		{
			ParentWiz.nextButtonPanel.IsEnabled = true;
		}

		public override void Reset()
		{
		}

		private void WizardPageBase_Loaded(object sender, RoutedEventArgs e)
		{

		}
	}
}
