/*
 * Hosts a set of wizard page controls and shows one at a time. All pages sit in the same cell of
 * gridContentBody, and moving between them only flips their Visibility. The config constructor
 * copies WizardConfig.Pages into both Pages and gridContentBody.Children in the same order, so one
 * index means the same page in both lists. UpdateForm is the only path that changes the page: it
 * hides the old page, updates the index and name, shows the new page, syncs the navigation list,
 * refreshes the banner and recomputes the buttons. Each button click goes first to the active
 * page's ButtonClick, and the wizard runs its own navigation only if the page leaves e.Handled
 * false.
 */
namespace WpfCommon.Controls
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    using ObjectExtensions;

    /// <summary>
    /// A wizard user control that presents to the user a series of pages. Each page has user interface
    /// elements that navigate the user from one wizard Page to another. The user is presented with
    /// navigation buttons that are context specific to the currently displayed page.
    /// </summary>
    public partial class CtrlWizard : UserControl, INotifyPropertyChanged
    {
        #region Local vars

        /// <summary>
        /// The total number of pages in the wizard.
        /// </summary>
        private int pageCount = 0;

        /// <summary>
        /// The index number for the currently displayed wizard page.
        /// </summary>
        private int activePageIndex = 0;

        /// <summary>
        /// The number of the currently displayed wizard page.
        /// </summary>
        private int activePageNumber = 0;

        /// <summary>
        /// The name of the currently displayed wizard page.
        /// </summary>
        private string activePageName = string.Empty;

        /// <summary>
        /// An object that is shared across all pages that allows them to share data
        /// such as wizard variables.
        /// </summary>
        private WizardSharedData sharedData = null;

        /// <summary>
        /// A WizardConfig object that is used to configure how
        /// the wizard will function.
        /// </summary>
        private WizardConfig wizConfig = null;
        #endregion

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
            // Bindings subscribe here once DataContext is set to this control, so the banner and
            // list only refresh when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// True only when SharedData and WizConfig are set, the config lists at least one page and
        /// no two entries in Pages share a ShortName. The &amp;&amp; steps stop before
        /// WizConfig.Pages is read when WizConfig is null.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool valid = SharedData != null;
                valid &= WizConfig != null;
                valid = valid && WizConfig.Pages.Count > 0;
                valid = valid && PagesAreDistinct();
                return valid;
            }
        }

        /// <summary>
        /// The number of pages contained within the wizard.
        /// </summary>
        public int PageCount
        {
            get => pageCount;
            set
            {
                if (value != this.pageCount)
                {
                    this.pageCount = value;
                }

                // Raised on every set, even when the value is unchanged, so assigning the same
                // count still makes the tbPageCount binding re-read it.
                this.NotifyPropertyChanged("PageCount");
            }
        }

        /// <summary>
        /// The index number of the currently displayed wizard page.
        /// </summary>
        public int ActivePageIndex
        {
            get => this.activePageIndex;
            set
            {
                if (this.activePageIndex != value)
                {
                    this.activePageIndex = value;
                    // Keeps the one-based banner number in step with the zero-based index: index 2
                    // gives number 3, and the constructor's -1 gives 0.
                    this.ActivePageNumber = value + 1;
                }

                // Notified even when the value is unchanged, like the other counters, so bindings
                // always re-read after a set.
                this.NotifyPropertyChanged("ActivePageIndex");
            }
        }

        /// <summary>
        /// The number of the currently displayed wizard page.
        /// </summary>
        public int ActivePageNumber
        {
            get => this.activePageNumber;
            set
            {
                if (value != this.activePageNumber)
                {
                    this.activePageNumber = value;
                }

                this.NotifyPropertyChanged("ActivePageNumber");
            }
        }

        /// <summary>
        /// The name of the currently displayed wizard page.
        /// </summary>
        public string ActivePageName
        {
            get => this.activePageName;
            set
            {
                if (value != this.activePageName)
                {
                    this.activePageName = value;
                }

                // The banner's tbPageName reads this, and UpdateForm sets it from the new page's
                // PageName.
                this.NotifyPropertyChanged("ActivePageName");
            }
        }

        /// <summary>
        /// The WizardPageBase object that represents the currently
        /// displayed wizard page.
        /// </summary>
        public WizardPageBase ActivePage { get; set; }

        /// <summary>
        /// A Boolean indicating that there is at least one wizard page
        /// that will enable the Finish button (true) and show it to the user or whether
        /// the Finish button should be hidden from the user (false).
        /// </summary>
        public bool CanEnableFinishButton { get; set; }

        /// <summary>
        /// A Boolean indicating whether any pages are actually contained within the wizard (true) or not (false).
        /// </summary>
        public bool HasChildren => this.pageCount > 0;

        /// <summary>
        /// An ObservableCollection of WizardPageBase derived objects that
        /// represent each wizard page contained within the wizard.
        /// </summary>
        public ObservableCollection<WizardPageBase> Pages { get; set; }

        /// <summary>
        /// A WizardSharedData object that allows wizard pages to share
        /// data amongst themselves and the wizard.
        /// </summary>
        public WizardSharedData SharedData
        {
            get => this.sharedData;
            set
            {
                if (value != this.sharedData)
                {
                    // Unlike the counters above, this notifies only when a different object is
                    // assigned.
                    this.sharedData = value;
                    this.NotifyPropertyChanged("SharedData");
                }
            }
        }

        public double LargestButton
        {
            get
            {
                 // 50 is the floor. Each button whose panel is Visible can raise it to its
                 // ActualWidth. Example: Next 75, Cancel 60, and Finish at 120 but its panel
                 // collapsed, gives 75. Before layout every ActualWidth is 0, so the result stays
                 // 50.
                 var width = 50.0;

                // we need to size/format determine the size of the
                // navigation panel based on the wider of either
                // the image and/or the navigation buttons.
                width = this.cancelButtonPanel.Visibility == Visibility.Visible
                    ? Math.Max(width, this.btnCancel.ActualWidth)
                    : width;
                
                width = this.finishButtonPanel.Visibility == Visibility.Visible
                    ? Math.Max(width, this.btnFinish.ActualWidth)
                    : width;

                width = this.nextButtonPanel.Visibility == Visibility.Visible
                    ? Math.Max(width, this.btnNext.ActualWidth)
                    : width;

                width = this.prevButtonPanel.Visibility == Visibility.Visible
                    ? Math.Max(width, this.btnPrev.ActualWidth)
                    : width;
                
                // A panel that is Hidden or Collapsed adds nothing, even if its button has a
                // width.
                width = this.resetButtonPanel.Visibility == Visibility.Visible
                    ? Math.Max(width, this.btnReset.ActualWidth)
                    : width;

                return width;
            }
        }

        /// <summary>
        /// A WizardConfig object used to configure how the wizard
        /// behaves and to define what wizard pages will be loaded
        /// when the wizard opens.
        /// </summary>
        public WizardConfig WizConfig
        {
            get => this.wizConfig;

            set
            {
                if (value != this.wizConfig)
                {
                    this.wizConfig = value;
                    // Notifies only on a real change; UpdatedConfig raises this again itself after
                    // re-running the setup.
                    this.NotifyPropertyChanged("WizConfig");
                }
            }
        }

        /// <summary>
        /// A string representing the currently displayed wizard page's, subtitle.
        /// </summary>
        public string PageSubtitle => this.ActivePage == null ? string.Empty : this.ActivePage.Subtitle;

        /// <summary>
        /// A Visibility representing the currently displayed wizard page's, subtitle visibility.
        /// </summary>
        public Visibility PageSubtitleVisibility
        {
            get
            {
                // Collapsed, not Hidden, so the banner row takes no space when there is no page or
                // no subtitle.
                if (this.ActivePage == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return string.IsNullOrEmpty(this.ActivePage.Subtitle) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// A Window object that represents the window that contains this wizard UserControl object.
        /// When this object is used in a design-time designer, this property will be null.
        /// </summary>
        public Window ParentWindow
            => Globals.FindParent<Window>(this);

        #endregion

        #region CTORs

        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlWizard"/> class.
        /// </summary>
       public CtrlWizard()
        {
            // Only builds the XAML. Pages, WizConfig, SharedData and DataContext stay unset, so
            // WizConfig and SharedData must be assigned before UpdatedConfig is called, because
            // InitWithConfig reads both. ActivePageIndex starts at -1, as in the constructor below,
            // so that the first UpdatedConfig really shows the first page.
            this.ActivePageIndex = -1;
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CtrlWizard"/> class.
        /// </summary>
        /// <param name="config">The WizardConfig object that defines how the wizerd will behave.</param>
        /// <exception cref="ArgumentNullException">Thrown when the config argument is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown when there are no pages in the wizard.</exception>
        public CtrlWizard(WizardConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            // A config with no pages is rejected here, so Pages and gridContentBody always hold at
            // least one page after this constructor.
            if (config.Pages == null || config.Pages.Count == 0)
            {
                throw new InvalidOperationException("The WizardConfig.Pages collection cannot be null or empty.");
            }

            // Set to -1 so the UpdateForm(0) at the end of InitWithConfig sees a different index
            // and really shows the first page. Left at 0, that call would return at once and every
            // page would stay Hidden.
            this.ActivePageIndex = -1;
            this.ActivePage = null;
            this.WizConfig = config;
            // Created before InitWithConfig, which stores the page collection in it under
            // "WizardPages".
            this.SharedData = new WizardSharedData();

            // Must run before InitWithConfig, because that call adds pages to gridContentBody and
            // UpdateForm sets lbNavigation, both of which the XAML creates here.
            this.InitializeComponent();

            // when creating the wizard through code instead of in the designer, we do not take advantage
            // XAML binding feature, but instead we opt to bind directly through the code behind.
            // so we are telling all XAML references to bind via code.
            this.DataContext = this;

            this.InitWithConfig(config);

            // When a Window is found above the control, it must be a WizardWindowBase or the cast
            // throws. IsAppWindow becomes true when Globals.FindParent<Window> finds no Window
            // above that window.
            if (this.ParentWindow != null)
            {
                Window parentWindow = Globals.FindParent<Window>(this.ParentWindow);
                ((WizardWindowBase)this.ParentWindow).IsAppWindow = parentWindow == null;
            }
        }

        #endregion

        #region show form

        private void InitWithConfig(WizardConfig config)
        {
            // Finish may be enabled on pages other than the last when the navigation panel is
            // shown or the config says any page can finish. UpdateButtons reads this flag.
            this.CanEnableFinishButton = config.ShowNavPanel || this.WizConfig.AnyPageCanFinish;

            // Pages is filled only once. A later call through UpdatedConfig does not re-add pages
            // even if config.Pages has changed; it only recomputes CanEnableFinishButton and calls
            // UpdateForm(0).
            if (this.Pages == null)
            {
                this.Pages = new ObservableCollection<WizardPageBase>();

                foreach (var page in config.Pages)
                {
                    // Each page goes into Pages and gridContentBody.Children in the same step,
                    // which keeps the two lists index-aligned for GetCurrentPage and IndexOf.
                    this.Pages.Add(page);

                    // set visibility to hidden so we can quickly switch pages and have them displaying as quickly as possible
                    page.Visibility = Visibility.Hidden;

                    // set the parent wiz object so the page can talk with the wiz and navigation
                    page.ParentWiz = this;

                    // add the page to the content body space.
                    this.gridContentBody.Children.Add(page);
                }

                // update the total page count
                this.PageCount = this.Pages.Count;

                // setup the wizard pages in the share data object.
                this.SharedData.AddUpdateItem("WizardPages", this.Pages);
            }

            // Shows the first page. If the wizard is already on index 0, as on a later call from
            // UpdatedConfig, this does nothing.
            this.UpdateForm(0);
        }

        /// <summary>
        /// Re-initializes the wizard UI with the current configuration.
        /// </summary>
        public void UpdatedConfig()
        {
            // Needs WizConfig to be set, because InitWithConfig reads its flags and its Pages
            // list.
            this.InitWithConfig(this.WizConfig);
            this.NotifyPropertyChanged("WizConfig");
        }

        /// <summary>
        /// Updates the wizard with a new page coresponding to the given page index argument.
        /// </summary>
        /// <param name="newPageIndex">The ordinal position of the page to be displayed.</param>
        public void UpdateForm(int newPageIndex)
        {
            // only update the form if the index values are different
            if (this.ActivePageIndex != newPageIndex)
            {
                // hide the currently displayed page by turning the visibility to hidden,
                // so we can hide it from the user.
                if (this.ActivePage != null)
                {
                    // Hidden rather than Collapsed, so the page keeps its layout and showing it
                    // again costs only a visibility change.
                    this.ActivePage.Visibility = Visibility.Hidden;
                }

                // keep track of the page, when these properties are set, they will fire off NotifyPropertyChanged event which will call back to the wizard to update the navigation UI.
                this.ActivePageIndex = newPageIndex;

                // show the new page by making it visible and updating the ActivePage member to the new page object. 
                this.ActivePage = this.GetCurrentPage();
                // newPageIndex must be in 0..PageCount-1. GetCurrentPage reads
                // gridContentBody.Children at that index, so a larger index throws
                // ArgumentOutOfRangeException, and -1 yields null, which fails here.
                this.ActivePageName = this.ActivePage.PageName;
                this.ActivePage.Visibility = Visibility.Visible;
                // Setting SelectedIndex raises lbNavigation_SelectionChanged, which calls
                // UpdateForm with the same index. Because ActivePageIndex was already set above,
                // that nested call returns at once.
                this.lbNavigation.SelectedIndex = this.ActivePageIndex;

                // These two properties have no setters and are derived from ActivePage, so they
                // must be announced by hand after ActivePage changes.
                this.NotifyPropertyChanged("PageSubtitle");
                this.NotifyPropertyChanged("PageSubtitleVisibility");

                // Runs last because it reads the ActivePage set above.
                this.UpdateButtons();
            }
        }

        /// <summary>
        /// Updates the wizard with a new page coresponding to the given page By the page's ShortName.
        /// </summary>
        /// <param name="shortName">The ShortName property of the page to be displayed.</param>
        public void UpdateForm(string shortName)
        {
            // Named navigation needs a ShortName. Null or empty throws before any page changes.
            if (string.IsNullOrEmpty(shortName))
            {
                throw new ArgumentNullException($"A {nameof(shortName)} was not returned by the current page. Navidation aborted");
            }

            // Takes the first page whose ShortName matches exactly. Matching is case-sensitive,
            // and IsValid's distinct check keeps it unambiguous.
            var newPage = this.Pages.Where(x => x.ShortName == shortName).FirstOrDefault();

            if (newPage == null)
            {
                throw new Exception($"Could not find page '{shortName}'. Navigation aborted.");
            }

            var currentPage = this.GetCurrentPage();
            // The position in Pages equals the child index in gridContentBody because
            // InitWithConfig added the pages to both lists together.
            var newPageIndex = this.Pages.IndexOf(newPage);

            // only update the form if the index values are different
            this.UpdateForm(newPageIndex);
        }

        public void UpdateButtons()
        {
            var isFirst = this.IsFirstPage(this.ActivePage);
            var isLast = this.IsLastPage(this.ActivePage);
            // Example: with 4 pages, ShowFinishButton on and CanEnableFinishButton false, Finish
            // is enabled only on page 4. With CanEnableFinishButton true, it is enabled on every
            // page.
            var showFinish = this.WizConfig.ShowFinishButton && (isLast || this.CanEnableFinishButton);

            // we stipulate if the buttons should be enabled or not
            this.btnReset.IsEnabled = this.WizConfig.ShowResetButton == true;
            // This sets only IsEnabled. Panel Visibility is never changed here, so a disabled
            // button can still be shown.
            this.btnPrev.IsEnabled = isFirst != true;
            this.btnNext.IsEnabled = isLast != true;
            this.btnFinish.IsEnabled = showFinish;
            this.btnCancel.IsEnabled = this.WizConfig.ShowCancelButton == true;

            // next allow that active page to update the buttons as it sees fit too.
            this.ActivePage.UpdateButtons();
        }

        protected void UpdateNavigationPanel()
        {
            if (this.gridNavPanel.IsVisible)
            {
            }
        }

        #endregion

        #region navigation
        /// <summary>
        /// Compares by PageName, ShortName and runtime type name, not by reference. Last() throws
        /// InvalidOperationException when Pages is empty.
        /// </summary>
        public bool IsLastPage(WizardPageBase page)
        {
            var result = false;
            var lastPage = this.Pages.Last();

            result = lastPage.PageName == page.PageName && lastPage.ShortName == page.ShortName && lastPage.GetType().Name == page.GetType().Name;

            return result;
        }

        /// <summary>
        /// Compares by PageName and ShortName, so only the first page counts as first and
        /// disables Previous.
        /// </summary>
        public bool IsFirstPage(WizardPageBase page)
        {
            var result = false;
            var first = this.Pages.First();

            result = first.PageName == page.PageName && first.ShortName == page.ShortName;

            return result;
        }

        #endregion

        #region misc members

        /// <summary>
        /// Gets the WizardPageBase derived object that is currently being displayed by the wizard.
        /// </summary>
        /// <returns>A WizardPageBase derived object.</returns>
        private WizardPageBase GetCurrentPage()
        {
            WizardPageBase result = null;

            // A negative index, such as the constructor's -1, returns null. Otherwise the cast
            // needs every child of gridContentBody to be a WizardPageBase in Pages order.
            if (this.ActivePageIndex >= 0)
            {
                result = (WizardPageBase)this.gridContentBody.Children[this.ActivePageIndex];
            }

            return result;
        }

        /// <summary>
        /// Determines if the pages contained within the wizard
        /// are distinct, i.e. have unique shortname property values.
        /// </summary>
        /// <returns>A Boolean indicating that all wizard pages within the control are distinct (true) or not (false).</returns>
        private bool PagesAreDistinct()
        {
            // Counts distinct ShortName values. Example: short names a, b, a give 2 distinct
            // against 3 pages, so the result is false. An empty Pages collection gives false.
            var itemCount = ExtendIEnumerable.DistinctBy(this.Pages, x => x.ShortName).Count();
            bool result = this.Pages.Count > 0 && itemCount == this.Pages.Count;

            return result;
        }

        /// <summary>
        /// Returns a Boolean indicating that the given wizard button panel
        /// is visible (true) or not (false).
        /// </summary>
        /// <param name="buttonPanel">A StackPanel refering to the button control panel.</param>
        /// <returns>A Boolean indicating visibility.</returns>
        public bool IsButtonVisible(StackPanel buttonPanel)
            => buttonPanel.Visibility == Visibility.Visible;

        public bool IsButtonVisible(string panel)
        {
            bool result = false;

            // Matching ignores case, and both "prev" and "previous" map to the same panel. An
            // unknown name returns false, and a null name throws.
            switch (panel.ToLower())
            {
                case "prev":
                case "previous":
                    result = this.IsButtonVisible(this.prevButtonPanel);
                    break;

                case "reset":
                    result = this.IsButtonVisible(this.resetButtonPanel);
                    break;

                case "next":
                    result = this.IsButtonVisible(this.nextButtonPanel);
                    break;

                case "finish":
                    result = this.IsButtonVisible(this.finishButtonPanel);
                    break;

                case "cancel":
                    result = this.IsButtonVisible(this.cancelButtonPanel);
                    break;
            }

            return result;
        }

        public void SetButtonTemplates(string resourceName)
        {
            // Application.Current must exist. SetResourceReference links each button's Template to
            // the resource key, so replacing that resource later restyles all five buttons.
            if (Application.Current.FindResource(resourceName) != null)
            {
                this.btnCancel.SetResourceReference(Control.TemplateProperty, resourceName);
                this.btnFinish.SetResourceReference(Control.TemplateProperty, resourceName);
                this.btnNext.SetResourceReference(Control.TemplateProperty, resourceName);
                this.btnPrev.SetResourceReference(Control.TemplateProperty, resourceName);
                this.btnReset.SetResourceReference(Control.TemplateProperty, resourceName);
            }
            else
            {
                throw new ResourceReferenceKeyNotFoundException("Specified button template not found", resourceName);
            }
        }
        #endregion

        #region nav buttons

        private void lbNavigation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handled stops a repeat pass of the same event. The re-entry from UpdateForm setting
            // SelectedIndex is caught by the index check in UpdateForm.
            if (e.Handled != true)
            {
                ListBox cmb = sender as ListBox;

                // update the form showing the selected page
                this.UpdateForm(cmb.SelectedIndex);

                // mark the event as having be handled
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sends Reset to every page, not only the active one, and leaves the current page
        /// unchanged. It is virtual so a derived wizard can replace it.
        /// </summary>
        protected virtual void btnReset_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                // go thru each page and send each of them a reset request
                foreach (WizardPageBase page in this.Pages)
                {
                    page.Reset();
                }
            }
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                // The page sees the click first. The base ButtonClick records the button in
                // SharedData and leaves e.Handled false, so the wizard navigates unless an
                // override sets it.
                var currentPage = this.GetCurrentPage();
                currentPage.ButtonClick(sender, ref e);

                // if the current page has not handled the event (i.e. it is ignoring us)
                // then proceed with out own logic.
                if (e.Handled != true)
                {
                    // note: we use shortname because twice it is used, the page
                    // name may not be distinct and will cause the wrong page to br retrieved.
                    string newPageShortName = currentPage.PrevPage;

                    // With no PrevPage set, this steps back by index. Otherwise it jumps to the
                    // named page, which btnNext_Click records when it jumps forward.
                    if (string.IsNullOrEmpty(newPageShortName))
                    {
                        UpdateForm(this.ActivePageIndex - 1);
                    }
                    else
                    {
                        this.UpdateForm(newPageShortName);
                    }
                    e.Handled = true;
                }
            }
            else
            {
                // ignore the event and do nothing
                e.Handled = true;
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                // As with Previous, a page that sets e.Handled in ButtonClick blocks the wizard's
                // move, for example to keep the user on a page whose input is incomplete.
                var currentPage = this.GetCurrentPage();
                currentPage.ButtonClick(sender, ref e);

                // if the current page has not handled the event (i.e. it is ignoring us)
                // then proceed with out own logic.
                if (e.Handled != true)
                {
                    // note: we use shortname because twice it is used, the page
                    // name may not be distinct and will cause the wrong page to br retrieved.
                    string newPageShortName = currentPage.NextPage;

                    if (string.IsNullOrEmpty(newPageShortName))
                    {
                        // if the newPage name was null then we
                        // should show the next page in the series
                        // we set the PrevPage to null because we are leaving
                        // this page the normal way and the previous should
                        // be set to null as our caller is not knowledgable of this
                        // nuance.
                        this.UpdateForm(ActivePageIndex + 1);
                        // currentPage now refers to the page just shown. Clearing its PrevPage
                        // makes Previous on that page step back by index.
                        currentPage = this.GetCurrentPage();
                        currentPage.PrevPage = string.Empty;
                    }
                    else
                    {
                        // otherwise, show the page that the active
                        // page object requested us to show
                        string tempPageName = currentPage.ShortName;

                        // The origin's ShortName was captured before the switch. Example: "intro"
                        // with NextPage "summary" sets summary.PrevPage to "intro", so Previous on
                        // summary returns to intro rather than to the page before summary by
                        // index.
                        this.UpdateForm(newPageShortName);
                        currentPage = this.GetCurrentPage();
                        currentPage.PrevPage = tempPageName;
                    }

                    e.Handled = true;
                }
            }
            else
            {
                // ignore the event and do nothing
                e.Handled = true;
            }
        }

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                // The page is told first, but its e.Handled result is not checked. The window
                // still closes afterwards.
                this.GetCurrentPage().ButtonClick(sender, ref e);

                // if our direct parent is a window, close it. This is the default
                // behavior.
                if (this.Parent is Window)
                {
                    ((Window)this.Parent).Close();
                    // The window closes only when this control is the window's direct content.
                    // Inside any other panel, Finish only reaches the page.
                    e.Handled = true;
                }
            }
            else
            {
                // ignore the event and do nothing
                e.Handled = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                // As with Finish, the page is told first but cannot block the close that follows.
                this.GetCurrentPage().ButtonClick(sender, ref e);

                // if our direct parent is a window, close it. This is the default
                // behavior.
                if (this.Parent is Window)
                {
                    ((Window)this.Parent).Close();
                    e.Handled = true;
                }
            }
            else
            {
                // ignore the event and do nothing
                e.Handled = true;
            }
        }

        public void ClickNextButton()
        {
            // Goes through ClickWizardButton, so the click is ignored when Next is hidden or
            // disabled, exactly as for the user.
            this.ClickWizardButton(this.nextButtonPanel);
        }

        public void ClickPrevButton()
        {
            this.ClickWizardButton(this.prevButtonPanel);
        }

        public void ClickFinishButton()
        {
            this.ClickWizardButton(this.finishButtonPanel);
        }

        public void ClickResetButton()
        {
            this.ClickWizardButton(this.resetButtonPanel);
        }

        public void ClickCancelButton()
        {
            this.ClickWizardButton(this.cancelButtonPanel);
        }

        /// <summary>
        /// Checks the button's own Visibility and IsEnabled, not the panel's. RaiseEvent reaches
        /// the same Click handler as a mouse click, so the page's ButtonClick and the navigation
        /// both run, and LastWizButtonClicked is recorded here and again by the page.
        /// </summary>
        public void ClickWizardButton(StackPanel panel)
        {
            // grab the first button, only one button can be visible
            // in any given pannel at a time, so the first button is
            // the only one we need to consider
            Button myButton = (Button)panel.Children[0];

            // is the button visible?
            if (myButton.Visibility == Visibility.Visible  && myButton.IsEnabled)
            {
                // update the shared data dictionary
                this.SharedData.AddUpdateItem("LastWizButtonClicked", myButton);

                // click the button by triggering the click event through the button object 
                myButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-announces LargestButton once the control is loaded, so any binding on it reads
            // the button widths from the control's measured layout.
            this.NotifyPropertyChanged("LargestButton");
        }

        protected virtual void BtnDebug_Click(object sender, RoutedEventArgs e)
        {
            if (this.HasChildren)
            {
                this.GetCurrentPage().ButtonClick(sender, ref e);
            }
        }
    }
}
