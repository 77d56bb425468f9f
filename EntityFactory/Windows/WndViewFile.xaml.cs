/*
 * Displays the text of one file in a window. The path constructor only stores the path; the file
 * is read in the Loaded handler. If the file does not exist, that handler shows an error box and
 * leaves the content empty.
 */
using System.IO;
using System.Windows;

using WpfCommon.Controls;
using MsgBoxEx;


namespace EntityFactory.Windows
{
    /// <summary>
    /// Interaction logic for WndViewFile.xaml
    /// </summary>
    public partial class WndViewFile : NotifiableWindow
    {
        string filePath;
        public string FilePath { get => filePath; set { if (value != filePath) { filePath = value; NotifyPropertyChanged(nameof(FilePath)); } } }

        string fileContent;
        public string FileContent { get => fileContent; set { if (value != fileContent) { fileContent = value; NotifyPropertyChanged(nameof(FileContent)); } } }

        public WndViewFile()
        {
            InitializeComponent();
            DataContext = this;
        }

        public WndViewFile(string filePath) : this()
        {
            FileContent = string.Empty;
            FilePath = filePath;
        }

        private void BtnDone_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void NotifiableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // File.Exists also returns false for a null or empty path, so a window made with the
            // parameterless constructor reports the error instead of throwing.
            if (!File.Exists(FilePath))
            {
                MessageBoxEx.Show(string.Format("File does not exist - [{0}]", FilePath), "FILE ERROR");
                return;
            }

            FileContent = File.ReadAllText(FilePath);
        }
    }
}
