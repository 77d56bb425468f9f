/*
 * Base for classes that announce property changes. When dirty tracking is on, every announced
 * property except IsModified sets IsModified to true, as NotifiableWindow and NotifiableUserControl
 * do. IsVisible lets lists hide an item without removing it.
 */
namespace WpfCommon
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class Notifiable : INotifyPropertyChanged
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

                if (this.trackModified && propertyName != "IsModified")
                {
                    this.IsModified = true;
                }
            }
        }

        #endregion

        #region properties

        private readonly bool trackModified;
        private bool isModified;
        private bool isVisible = true;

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

        public bool IsVisible
        {
            get => this.isVisible;
            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        #endregion

        public Notifiable() : this(true)
        {
        }

        /// <param name="trackModified">True to set IsModified whenever another property is announced.</param>
        public Notifiable(bool trackModified)
        {
            this.trackModified = trackModified;
        }
    }
}
