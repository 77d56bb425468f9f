/*
 * Empty user control holding a single grid; constructing it just loads its markup.
 */
namespace WpfCommon.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WaitBlackout.xaml
    /// </summary>
    public partial class WaitBlackout : UserControl
    {
        public WaitBlackout()
        {
            this.InitializeComponent();
        }
    }
}
