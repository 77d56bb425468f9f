/*
 * Base window with the same dirty tracking as NotifiableUserControl: every announced property
 * except IsModified sets IsModified to true. It also gives every window a shared default font and
 * background.
 */
namespace WpfCommon.Controls
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media;

    public class NotifiableWindow : Window, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Occurs when the value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the callers of PropertyChanged that a property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property being changed.</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                // we need to set the modified flag automatically unles we detect that we are calling this
                // within the context of setting the modified flag.
                if (propertyName != "IsModified")
                {
                    // Runs only when a handler is attached, so changes made before anything binds
                    // leave IsModified false.
                    this.IsModified = true;
                }
            }
        }

        #endregion

        #region properties

        private bool isModified;


        public virtual bool IsModified
        {
            get => this.isModified;
            set
            {
                if (this.isModified != value)
                {
                    this.isModified = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        #endregion

        public NotifiableWindow()
        {
            this.IsModified = false;
            // These defaults are set in the constructor, so a derived window's XAML or constructor
            // can override them afterwards.
            this.FontSize = 13;
            this.FontFamily = new FontFamily("Arial");
            // The brush is parsed from a hex color string at construction, so each window gets its
            // own brush.
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ECECEC"));
        }
    }
}
