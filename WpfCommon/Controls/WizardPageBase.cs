/*
 * Abstract base for wizard pages. Subclasses supply Reset and OnVisibleChanged, and the wizard
 * assigns ParentWiz when it adds the page. ShortName is the key for named navigation through
 * NextPage and PrevPage, while PageName appears in the navigation list and the banner. The wizard
 * only toggles a page's Visibility, so OnVisibleChanged is where a page reacts to being shown or
 * hidden. SharedData and ParentWindow are reached through ParentWiz.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace WpfCommon.Controls
{
    public abstract class WizardPageBase : UserControl, INotifyPropertyChanged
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
        protected virtual void NotifyPropertyChanged(string propertyName = "")
        {
            // Unlike the wizard and the notifiable base classes, this is virtual and takes no
            // CallerMemberName, so callers must pass the property name.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// Get / Sets the parent wizard.
        /// </summary>
        public CtrlWizard ParentWiz { get; set; }

        /// <summary>
        /// Gets / Sets the page name.
        /// </summary>
        public string PageName { get; set; }

        /// <summary>
        /// Gets / Sets the short name.
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Gets / Sets the sub title.
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// Gets a Window object that represents the window that contains this WizardPageBase derived object.
        /// When this object is used in a design-time designer, this property will be null.
        /// </summary>
        public Window ParentWindow => this.ParentWiz?.ParentWindow;

        /// <summary>
        /// Gets or sets a title that represents the current page.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// A Boolean indicating if we are ready to do work properly by ensuring we have
        /// access to needed resources.
        /// </summary>
        protected bool IsReady { get => this.IsVisible && this.ParentWiz != null; }

        /// <summary>
        /// A WizardSharedData object that allows wizard pages to share
        /// data amongst themselves and the wizard.
        /// </summary>
        public WizardSharedData SharedData => this.ParentWiz == null ? null : this.ParentWiz.SharedData;

        #endregion

        #region CTORs

        /// <summary>
        /// This constructor does not subscribe IsVisibleChanged and leaves the names null, so
        /// OnVisibleChanged never runs for pages built this way.
        /// </summary>
        public WizardPageBase()
            : base()
        {

        }
        public WizardPageBase(string pageName, string shortName, string subtitle)
        {
            // A null pageName or shortName throws from Trim, and a whitespace-only one throws
            // ArgumentNullException. subtitle may be null or empty, which collapses the wizard's
            // subtitle line.
            if (string.IsNullOrEmpty(pageName.Trim()))
            {
                throw new ArgumentNullException("The pageName must be specified.");
            }

            if (string.IsNullOrEmpty(shortName.Trim()))
            {
                throw new ArgumentNullException("The shortName must be specified.");
            }

            this.PageName = pageName;
            this.ShortName = shortName;
            this.Subtitle = subtitle;
            // Routes every visibility flip from the wizard's UpdateForm into OnVisibleChanged.
            this.IsVisibleChanged += this.UserControl_IsVisibleChanged;
        }
        #endregion

        #region finalize
        ~WizardPageBase()
        {
            // clean-up our event handler
            this.IsVisibleChanged -= this.UserControl_IsVisibleChanged;
        }

        #endregion

        /// <summary>
        /// Method called when the containing wizard wishes to reset the page
        /// back to its initial state. This method should be overriden by the derived object.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Method called when the visibility of this page changes. Derived objects
        /// override it to provide custom code logic.
        /// </summary>
        protected abstract void OnVisibleChanged();

        /// <summary>
        /// The wizard calls this right after setting its own button states, so an override can
        /// adjust them for this page.
        /// </summary>
        public virtual void UpdateButtons()
        {
            if (this.ParentWiz != null)
            {
            }
        }
        public virtual void ShowDebugInfo()
        {
        }

        /// <summary>
        /// Method called when one of the navigation buttons on the bottom of the dialog are clicked and need to be marked has handled.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        public virtual void ButtonClick(object sender, ref RoutedEventArgs e)
        {
            // sender must be a Button and ParentWiz must be set, or this throws. e.Handled is left
            // as is; an override that sets it true stops Previous and Next from navigating, but
            // Finish and Cancel still close the window.
            this.SharedData.AddUpdateItem("LastWizButtonClicked", (Button)sender);
        }
        #region events

        /// <summary>
        /// Fires on every Visible/Hidden change, so OnVisibleChanged runs once when a page is left
        /// and once when it is shown.
        /// </summary>
        protected virtual void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
            => this.OnVisibleChanged();

        #endregion

        /// <summary>
        /// Gets or sets the single ShortName for the previous page.
        /// </summary>
        public virtual string PrevPage { get; set; }

        /// <summary>
        /// Gets or sets the single ShortName for the next page.
        /// </summary>
        public virtual string NextPage { get; set; }
    }
}
