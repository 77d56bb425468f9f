/*
 * A plain dialog whose only code closes it with a true result when Okay is clicked.
 */
using System.Windows;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndHelpViewmodelSettings.xaml
    /// </summary>
    public partial class WndHelpViewmodelSettings : Window
    {
        public WndHelpViewmodelSettings()
        {
            InitializeComponent();
        }

        private void BtnOkay_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
