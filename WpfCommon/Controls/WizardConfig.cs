/*
 * Holds the display settings for one wizard and raises a change notification for each one, so
 * bound controls can follow them. Every setter stores the new value and notifies only when it
 * differs from the old one. The brushes, border thicknesses and banner image are not stored. They
 * are rebuilt from their source fields on every read, and the setters of those source fields also
 * raise the derived property names so that bindings read them again.
 * WizardWindowBase.ConfigureWizard puts its page collection into Pages and then builds the wizard
 * from this object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WpfCommon.Controls
{
    /// <summary>
    /// Wizard configuration object for persistant settings.
    /// </summary>
    public class WizardConfig : Notifiable
    {
        #region [Members]

        /// <summary>
        /// Defaults to true, as do the banner and the Reset, Previous, Next, Finish and Cancel
        /// flags below, so a new config shows all of them until a caller turns them off.
        /// </summary>
        private bool showNavPanel = true;
        /// <summary>
        /// If true, the wizard displays the pages on the left for selection.
        /// </summary>
        public bool ShowNavPanel {
            get => showNavPanel;
            set {
                // Skipping equal values means that assigning the current value again triggers no
                // rebinding. Every setter below follows the same pattern.
                if (value != showNavPanel) {
                    showNavPanel = value;
                    // The name is a string literal, so it must match the property name exactly. If
                    // the property is renamed and the string is not, bound controls stop updating.
                    NotifyPropertyChanged("ShowNavPanel");
                }
            }
        }

        private bool showContentBanner = true;
        /// <summary>
        /// If true, the wizard displays the content banner at the top of pages.
        /// </summary>
        public bool ShowContentBanner {
            get => showContentBanner;
            set {
                if (value != showContentBanner) {
                    showContentBanner = value;
                    NotifyPropertyChanged("ShowContentBanner");
                }
            }
        }

        private bool showReset = true;
        /// <summary>
        /// If true, the wizard displays the Reset button at the bottom.
        /// </summary>
        public bool ShowResetButton {
            get => showReset;
            set {
                if (value != showReset) {
                    showReset = value;
                    NotifyPropertyChanged("ShowResetButton");
                }
            }
        }

        private bool showPrev = true;
        /// <summary>
        /// If true, the wizard displays the Previous button at the bottom.
        /// </summary>
        public bool ShowPrevButton {
            get => showPrev;
            set {
                if (value != showPrev) {
                    showPrev = value;
                    NotifyPropertyChanged("ShowPrevButton");
                }
            }
        }

        private bool showNext = true;
        /// <summary>
        /// If true, the wizard displays the Next button at the bottom.
        /// </summary>
        public bool ShowNextButton {
            get => showNext;
            set {
                if (value != showNext) {
                    showNext = value;
                    NotifyPropertyChanged("ShowNextButton");
                }
            }
        }

        private bool showFinish = true;
        /// <summary>
        /// If true, the wizard displays the Finish button at the bottom.
        /// </summary>
        public bool ShowFinishButton {
            get => showFinish;
            set {
                if (value != showFinish) {
                    showFinish = value;
                    NotifyPropertyChanged("ShowFinishButton");
                }
            }
        }

        private bool showCancel = true;
        /// <summary>
        /// If true, the wizard displays the Cancel button at the bottom.
        /// </summary>
        public bool ShowCancelButton {
            get => showCancel;
            set {
                if (value != showCancel) {
                    showCancel = value;
                    NotifyPropertyChanged("ShowCancelButton");
                }
            }
        }

        /// <summary>
        /// Unlike the display flags above, this one and the page counter start out false.
        /// </summary>
        private bool showDebug = false;
        /// <summary>
        /// Intended to display debug (event and call) info in the banner, as a debugging aid.
        /// </summary>
        public bool ShowDebugButton {
            get => showDebug;
            set {
                if (value != showDebug) {
                    showDebug = value;
                    NotifyPropertyChanged("ShowDebugButton");
                }
            }
        }

        private bool showPage1OfN = false;
        /// <summary>
        /// If true, displays page counter in content banner and nav links
        /// </summary>
        public bool ShowPage1OfN {
            get => showPage1OfN;
            set {
                if (value != showPage1OfN) {
                    showPage1OfN = value;
                    NotifyPropertyChanged("ShowPage1OfN");
                }
            }
        }

        /// <summary>
        /// Starts false, so a wizard never gains this behaviour unless a caller sets it.
        /// </summary>
        private bool anyPageCanFinish = false;
        /// <summary>
        /// If true, any page has the ability to call the wizard to close (Finish).
        /// </summary>
        /// <remarks>
        /// Only the final wizard in a series (i.e. a wizard in a wizard) should 
        /// have this attribute set else you risk prematurely closing out a series.
        /// </remarks>
        public bool AnyPageCanFinish {
            get => anyPageCanFinish;
            set {
                if (value != anyPageCanFinish) {
                    anyPageCanFinish = value;
                    NotifyPropertyChanged("AnyPageCanFinish");
                }
            }
        }

        /// <summary>
        /// Any double is stored as given and passed on to layout. Because NaN is never equal to
        /// itself, assigning NaN raises a notification on every assignment, even a repeated one.
        /// </summary>
        private double navListWidth = 150;
        /// <summary>
        /// Width of the navList table on the left.
        /// </summary>
        public double NavListWidth {
            get => navListWidth;
            set {
                if (value != navListWidth) {
                    navListWidth = value;
                    NotifyPropertyChanged("NavListWidth");
                }
            }
        }

        /// <summary>
        /// Default height of 40 units, used as the banner height until changed.
        /// </summary>
        private double contentBannerHeight = 40;
        /// <summary>
        /// Height of the Content Banner
        /// </summary>
        public double ContentBannerHeight {
            get => contentBannerHeight;
            set {
                if (value != contentBannerHeight) {
                    contentBannerHeight = value;
                    NotifyPropertyChanged("ContentBannerHeight");
                }
            }
        }

        /// <summary>
        /// Stays null until a caller assigns a collection. WizardWindowBase.ConfigureWizard assigns
        /// the window's own Pages collection before it creates the wizard.
        /// </summary>
        private ObservableCollection<WizardPageBase> pages = null;
        /// <summary>
        /// List of pages passed through
        /// </summary>
        public ObservableCollection<WizardPageBase> Pages {
            get => pages;
            set {
                // This compares references. Assigning a different collection instance notifies,
                // but adding or removing items in the current collection does not raise "Pages"
                // here.
                if (value != pages) {
                    pages = value;
                    NotifyPropertyChanged("Pages");
                }
            }
        }

        private HorizontalAlignment bannerTextAlignment = HorizontalAlignment.Left;
        /// <summary>
        /// Alignment for the Banner Title/Message
        /// </summary>
        public HorizontalAlignment BannerTextAlignment
        {
            get => bannerTextAlignment;
            set {
                if (value != bannerTextAlignment) {
                    bannerTextAlignment = value;
                    NotifyPropertyChanged("BannerTextAlignment");
                }
            }
        }

        /// <summary>
        /// By default the banner text sits on the left and the image on the right.
        /// </summary>
        private HorizontalAlignment bannerImageAlignment = HorizontalAlignment.Right;
        /// <summary>
        /// Alignment for the Banner Image
        /// </summary>
        public HorizontalAlignment BannerImageAlignment {
            get => bannerImageAlignment; 
            set {
                if (value != bannerImageAlignment) {
                    bannerImageAlignment = value;
                    NotifyPropertyChanged("BannerImageAlignment");
                }
            }
        }

        /// <summary>
        /// File.Exists resolves a relative path against the process's current directory when
        /// BannerImage is read.
        /// </summary>
        private string bannerImageFilePath = string.Empty;
        /// <summary>
        /// File path for the Banner Image, if it is desired to be shown.
        /// </summary>
        public string BannerImageFilePath
        {
            get => bannerImageFilePath;
            set {
                if (value != bannerImageFilePath) {
                    bannerImageFilePath = value;
                    NotifyPropertyChanged("BannerImageFilePath");
                }
            }
        }

        private bool showBannerImage = false;
        /// <summary>
        /// Configure whether to display image in banner
        /// </summary>
        public bool ShowBannerImage {
            get => showBannerImage;
            set {
                if (value != showBannerImage) {
                    showBannerImage = value;
                    NotifyPropertyChanged("ShowBannerImage");
                    // BannerImage depends on this flag, so it is announced as changed here to make
                    // bindings fetch the image again or drop it.
                    NotifyPropertyChanged("BannerImage");
                }
            }
        }

        /// <summary>
        /// Actual Bitmap image for display, derived from property BannerImageFilePath.
        /// </summary>
        public BitmapImage BannerImage {
            get {
                BitmapImage bi = null;
                // An image is built only when both the flag is set and the file exists. Otherwise
                // the getter returns null, for example when the flag is true but the path names a
                // missing file.
                if (ShowBannerImage && File.Exists(BannerImageFilePath)) {
                    // RelativeOrAbsolute accepts a full or a relative path. A new BitmapImage is
                    // created on every read.
                    bi = new BitmapImage(new Uri(BannerImageFilePath, UriKind.RelativeOrAbsolute));
                }
                return bi;
            }
        }

        /// <summary>
        /// Get Brush for Banner Background Color
        /// </summary>
        public SolidColorBrush BannerBackgroundBrush {
            // A new brush is built from the current colour on every read. The colour setters raise
            // this property's name too, so bindings pick up the new brush.
            get => new SolidColorBrush(BannerBackgroundColor);
        }

        /// <summary>
        /// Get Brush for Banner Border Color
        /// </summary>
        public SolidColorBrush BannerBorderBrush {
            get => new SolidColorBrush(BannerBorderColor);
        }

        /// <summary>
        /// Get Brush for Banner Title Text Color
        /// </summary>
        public SolidColorBrush BannerTitleBrush {
            get => new SolidColorBrush(BannerTitleColor);
        }

        /// <summary>
        /// Get Brush for Banner Subtitle Text Color
        /// </summary>
        public SolidColorBrush BannerSubtitleBrush {
            get => new SolidColorBrush(BannerSubtitleColor);
        }

        /// <summary>
        /// SetPageFont reads this flag during ConfigureWizard. It must be set before that call to
        /// decide whether pages take the window's font.
        /// </summary>
        private bool adoptWindowFont = true;
        /// <summary>
        /// If true, the WPF Window Font properties take precedence over the
        /// defaults specified in the wizard pages.  
        /// </summary>
        public bool AdoptWindowFont {
            get => adoptWindowFont;
            set {
                if (value != adoptWindowFont) {
                    adoptWindowFont = value;
                    NotifyPropertyChanged("AdoptWindowFont");
                }
            }
        }

        /// <summary>
        /// Default banner colours are light steel blue with a steel blue border, white title text
        /// and black subtitle text.
        /// </summary>
        private Color bannerBackgroundColor = Colors.LightSteelBlue;
        /// <summary>
        /// Banner Background Color
        /// </summary>
        public Color BannerBackgroundColor {
            get => bannerBackgroundColor;
            set {
                // Color is a struct, so this compares colour values rather than references.
                // Setting an identical colour raises nothing.
                if (value != bannerBackgroundColor) {
                    bannerBackgroundColor = value;
                    NotifyPropertyChanged("BannerBackgroundColor");
                    NotifyPropertyChanged("BannerBackgroundBrush");
                }
            }
        }

        private Color bannerBorderColor = Colors.SteelBlue;
        /// <summary>
        /// Banner Border Color
        /// </summary>
        public Color BannerBorderColor {
            get => bannerBorderColor;
            set {
                if (value != bannerBorderColor) {
                    bannerBorderColor = value;
                    NotifyPropertyChanged("BannerBorderColor");
                    NotifyPropertyChanged("BannerBorderBrush");
                }
            }
        }

        private Color bannerTitleColor = Colors.White;
        /// <summary>
        /// Banner Title Color
        /// </summary>
        public Color BannerTitleColor {
            get => bannerTitleColor;
            set {
                if (value != bannerTitleColor) {
                    bannerTitleColor = value;
                    NotifyPropertyChanged("BannerTitleColor");
                    NotifyPropertyChanged("BannerTitleBrush");
                }
            }
        }

        private Color bannerSubtitleColor = Colors.Black;
        /// <summary>
        /// Banner Subtitle Color
        /// </summary>
        public Color BannerSubtitleColor {
            get => bannerSubtitleColor;
            set {
                if (value != bannerSubtitleColor) {
                    bannerSubtitleColor = value;
                    NotifyPropertyChanged("BannerSubtitleColor");
                    NotifyPropertyChanged("BannerSubtitleBrush");
                }
            }
        }

        private double bannerBorderThicknessValue = 2.0;
        /// <summary>
        /// Banner bottom border thickness
        /// </summary>
        public double BannerBorderThicknessValue {
            get => bannerBorderThicknessValue;
            set {
                // Both Thickness getters derive from this value, so all three names are raised
                // together to keep the banner underline and the nav panel top edge in step.
                if (value != bannerBorderThicknessValue) {
                    bannerBorderThicknessValue = value;
                    NotifyPropertyChanged("BannerBorderThicknessValue");
                    NotifyPropertyChanged("BannerBorderThickness");
                    NotifyPropertyChanged("NavPanelBorderThickness");
                }
            }
        }

        /// <summary>
        /// Thickness data for banner underline border.  Bottom border thickness varies by 
        /// user specified values (converted to thickness data).
        /// </summary>
        public Thickness BannerBorderThickness {
            // For example, a value of 2.0 gives Thickness(0, 0, 0, 2), a line along the banner's
            // bottom edge only.
            get => new Thickness(0, 0, 0, bannerBorderThicknessValue);
        }

        /// <summary>
        /// Thickness data for nav panel.  Mirrors the banner top border thickness.
        /// </summary>
        public Thickness NavPanelBorderThickness {
            // With the same 2.0 this gives Thickness(0, 2, 0, 0), a line along the nav panel's top
            // edge of the same width as the banner underline.
            get => new Thickness(0, bannerBorderThicknessValue, 0, 0);
        }

        #endregion [Members]

        /// <summary>
        /// Default ctor
        /// </summary>
        public WizardConfig() : base(false)
        {
        }
    }
}
