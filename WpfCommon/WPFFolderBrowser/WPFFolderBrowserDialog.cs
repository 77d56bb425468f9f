/*
 * Lets the user pick a folder; the framework's OpenFolderDialog does the work.
 */
namespace WpfCommon.WPFFolderBrowser
{
    using System.Windows;
    using Microsoft.Win32;

    public class WPFFolderBrowserDialog
    {
        /// <summary>
        /// Gets the chosen folder, empty until one is chosen.
        /// </summary>
        public string FileName { get; private set; } = string.Empty;

        /// <summary>
        /// Shows the dialog over the owner window.
        /// </summary>
        /// <returns>True when a folder was chosen.</returns>
        public bool? ShowDialog(Window owner)
        {
            OpenFolderDialog dialog = new OpenFolderDialog { InitialDirectory = this.FileName };
            bool? result = dialog.ShowDialog(owner);
            if (result == true)
            {
                this.FileName = dialog.FolderName;
            }
            return result;
        }
    }
}
