/*
 * Serves as an abstract base window that hosts a CtrlWizard. A derived class fills Pages and then
 * calls ConfigureWizard with a grid. That call hands the pages to the config, builds the wizard,
 * picks up its buttons, wires Finish, Cancel and Reset, puts the wizard into the grid and copies
 * the window font onto the pages. Finish and Cancel either close the window or set DialogResult,
 * depending on IsAppWindow. Window_Closing removes the handlers again.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfCommon.Controls
{
    public abstract class WizardWindowBase : Window
    {
        #region [Protected members, public properties]

        /// <summary>
        /// These fields are null until ConfigureWizard fills them from the wizard's button panels.
        /// </summary>
        protected Button wizBtnFinish;
        protected Button wizBtnCancel;
        protected Button wizBtnReset;
        protected Button wizBtnNext;
        protected Button wizBtnPrevious;
        protected Button wizBtnDebug;

        /// <summary>
        /// Do not call, called from constructors in derived classes.
        /// </summary>
        /// <param name="config">Configuration element</param>
        protected abstract void InitWizard(WizardConfig config = null);
        
        /// <summary>
        /// True, if the wizard controls are running and alive.
        /// </summary>
        public bool IsValid { get { return Wizard.IsValid; } }

        /// <summary>
        /// If true, then Finish and Cancel buttons are assumed to close the window.
        /// </summary>
        /// <remarks>
        /// Otherwise, buttons assume that the window forms a dialog and sets the 
        /// dialog result property, i.e. wizard is modal in nature.
        /// </remarks>
        public bool IsAppWindow { get; set; }

        /// <summary>
        /// Collection of pages within this wizard
        /// </summary>
        protected ObservableCollection<WizardPageBase> Pages { get; set; }

        /// <summary>
        /// Wizard associated with this window
        /// </summary>
        protected CtrlWizard Wizard { get; set; }

        /// <summary>
        /// Wizard configuration parameters
        /// </summary>
        protected WizardConfig WizConfig { get; set; }

        /// <summary>
        /// Set to true only as the last step of ConfigureWizard.
        /// </summary>
        protected bool isInitialized = false;

        #endregion [Protected members, public properties]
        #region [Constructors]

        /// <summary>
        /// Default ctor
        /// </summary>
        public WizardWindowBase()
        {
            // The collection starts empty so that derived classes can add pages before
            // ConfigureWizard passes it to the config.
            Pages = new ObservableCollection<WizardPageBase>();
            WizConfig = new WizardConfig();
            // Defaults to dialog mode, in which Finish and Cancel set DialogResult instead of
            // calling Close.
            IsAppWindow = false;
        }

        #endregion [Constructors]
        #region [Protected methods - Initialization/SetupEvents]

        /// <summary>
        /// This need to be called after UI elements are bound for proper reset.
        /// </summary>
        protected virtual void ConfigureWizard(Grid grid)
        {
            // The pages must be on the config before the wizard is built from it, so that the
            // wizard receives the pages that derived classes added.
            WizConfig.Pages = Pages;
            Wizard = new CtrlWizard(WizConfig);
            // Each button is the first child of its panel. The cast throws InvalidCastException if
            // that child is not a Button.
            wizBtnFinish = (Button)Wizard.finishButtonPanel.Children[0];
            wizBtnCancel = (Button)Wizard.cancelButtonPanel.Children[0];
            wizBtnReset = (Button)Wizard.resetButtonPanel.Children[0];
            wizBtnNext = (Button)Wizard.nextButtonPanel.Children[0];
            wizBtnPrevious = (Button)Wizard.prevButtonPanel.Children[0];

            // This must follow the button lookups, because SetupEvents subscribes to those fields
            // and would throw on null.
            SetupEvents();

            AddToUI(grid);
            SetPageFont();

            isInitialized = true;
        }

        protected virtual void SetPageFont()
        {
            if (WizConfig.AdoptWindowFont) {
                // Copies the font from the Pages collection, the same instance given to the
                // config, so it reaches the pages the wizard shows.
                foreach (var page in Pages) {
                    page.FontFamily = this.FontFamily;
                    page.FontSize = this.FontSize;
                    page.FontStyle = this.FontStyle;
                    page.FontWeight = this.FontWeight;
                }
            }
        }

        /// <summary>
        /// Add the wizard to the UI
        /// </summary>
        protected virtual void AddToUI(Grid grid)
        {
            // Every page gets a reference to its wizard before the wizard is added to the grid.
            foreach (WizardPageBase page in Wizard.Pages) page.ParentWiz = Wizard;
            grid.Children.Add(Wizard);
        }

        /// <summary>
        /// Wires-up buttons
        /// </summary>
        protected virtual void SetupEvents()
        {
            wizBtnFinish.Click += WizFinish_Click;
            wizBtnCancel.Click += WizCancel_Click;
            wizBtnReset.Click += WizReset_Click;
        }

        #endregion [Protected methods - Initialization/SetupEvents]
        #region [Protected methods - Events]

        protected virtual void WizReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset is called on each page only when the wizard reports that it has children.
            if (Wizard.HasChildren) {
                foreach (var page in Wizard.Pages) page.Reset();
            }
        }

        /// <summary>
        /// Handler for Finish button.  Sets dialog result (typ.)
        /// </summary>
        protected virtual void WizFinish_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog. WPF throws
            // InvalidOperationException if the window was not shown as a dialog, which is why app
            // windows call Close instead.
            if (IsAppWindow) Close();
            else DialogResult = true;
        }

        /// <summary>
        /// Handler for Cancel button.  Sets dialog result (typ.)
        /// </summary>
        protected virtual void WizCancel_Click(object sender, RoutedEventArgs e)
        {
            // Same choice as Finish, but with a false result so the caller can tell a cancel from
            // a finish.
            if (IsAppWindow) Close();
            else DialogResult = false;
        }

        /// <summary>
        /// Remove handlers
        /// </summary>
        protected virtual void Window_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribes the handlers added in SetupEvents. It relies on ConfigureWizard having
            // filled the button fields.
            wizBtnFinish.Click -= WizFinish_Click;
            wizBtnCancel.Click -= WizCancel_Click;
            wizBtnReset.Click -= WizReset_Click;
        }

        #endregion [Protected methods - Events]
    }
}
