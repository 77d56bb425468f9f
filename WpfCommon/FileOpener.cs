/*
 * Wraps an OpenFileDialog and publishes the chosen path as a change-notifying property that
 * screens can bind to. Construct it with the dialog settings, then call OpenForm to show the
 * dialog.
 */
using Microsoft.Win32;

namespace WpfCommon
{
    public class FileOpener : Notifiable
    {
        #region Private Member Variables

        private string selectedFile;

        #endregion

        #region Public Properties

        public string SelectedFile
        {
            get { return selectedFile; }
            private set
            {
                selectedFile = value;
                NotifyPropertyChanged("SelectedFile");
            }
        }

        public OpenFileDialog Form { get; private set; }

        #endregion

        #region Constructors

        public FileOpener(string initialPath = "", string defaultExt = null, string filter = null)
            : base(false)
        {
            // Starts as an empty string rather than null, so bindings see a string before any file
            // is picked.
            SelectedFile = string.Empty;
            Form = new OpenFileDialog
            {
                DefaultExt = defaultExt,
                Filter = filter,
                InitialDirectory = initialPath
            };
        }

        #endregion

        #region Public Functions

        public void OpenForm()
        {
            // ShowDialog returns a nullable bool, and only true updates SelectedFile, so
            // cancelling keeps the earlier choice.
            if (Form.ShowDialog() == true)
            {
                SelectedFile = Form.FileName;
            }
        }

        #endregion
    }
}
