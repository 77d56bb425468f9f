/*
 * Base user control that raises PropertyChanged and turns each announced property other than
 * IsModified into a dirty flag, setting IsModified to true. That set raises its own IsModified
 * notification once and stops there, because that name is excluded. Callers clear the flag by
 * setting IsModified to false after saving.
 */
namespace WpfCommon.Controls
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public class NotifiableUserControl : UserControl, INotifyPropertyChanged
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
            // The dirty flag is set only when a handler is attached, so properties announced
            // before anything subscribes leave IsModified false.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                // we need to set the modified flag automatically unles we detect that we are calling this
                // within the context of setting the modified flag.
                if (propertyName != "IsModified")
                {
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

        /// <summary>
        /// Gets or sets the parent window of the control.
        /// </summary>
        /// <value>The parent window.</value>
        public Window ParentWindow { get; set; }

        #endregion

        public NotifiableUserControl()
        {
            // The field already defaults to false, so this assignment changes nothing and raises
            // no notification.
            this.IsModified = false;
        }
    }
}
