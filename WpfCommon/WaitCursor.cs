/*
 * Shows the wait cursor over the whole application while long work runs, and takes it away again.
 */
namespace WpfCommon
{
    using System.Windows;
    using System.Windows.Input;

    public static class WaitCursor
    {
        /// <summary>
        /// Shows the wait cursor.
        /// </summary>
        /// <param name="blackout">True to also disable the main window until Hide is called.</param>
        public static void Show(bool blackout)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (blackout && Application.Current?.MainWindow != null)
            {
                Application.Current.MainWindow.IsEnabled = false;
            }
        }

        /// <summary>
        /// Restores the normal cursor and enables the main window again.
        /// </summary>
        public static void Hide()
        {
            Mouse.OverrideCursor = null;
            if (Application.Current?.MainWindow != null)
            {
                Application.Current.MainWindow.IsEnabled = true;
            }
        }
    }
}
