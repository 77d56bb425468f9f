/*
 * Static, stateless helpers for WPF screens. They walk the visual tree up or down to the nearest
 * element of a type and turn colour strings into brushes and colours. They also refresh a binding,
 * register class-level handlers for routed events found by name, and load XAML text, pack URIs and
 * bitmaps.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.IO;

namespace WpfCommon
{
    public static class Globals
    {
        public delegate void RoutedEventAction(object sender, RoutedEventArgs e);

        /// <summary>
        /// Climbs one visual parent at a time and returns the first ancestor of type T, or null
        /// once the root is passed; the child itself is never tested.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                return FindParent<T>(parentObject);
            }
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its whole subtree, before the next
        /// sibling, so the first match in that order wins. obj itself is not tested, and null means
        /// nothing matched.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                    return (T)child;

                child = FindVisualChild<T>(child);
                if (child != null)
                    return (T)child;
            }
            return null;
        }

        public static SolidColorBrush BrushFromOctetString(string color)
        {
            BrushConverter conv = new BrushConverter();
            // ConvertFromString accepts forms such as "#FF0000" or a known colour name.
            SolidColorBrush brush = (SolidColorBrush)conv.ConvertFromString(color);
            return brush;
        }

        public static System.Windows.Media.Color ColorFromOctetString(string color)
        {
            System.Windows.Media.Color clr = (System.Windows.Media.Color)ColorConverter.ConvertFromString(color);
            return clr;
        }

        public static System.Drawing.Color ConvertToDrawingColor(System.Windows.Media.Color color)
        {
            // Copies the four 8-bit channels unchanged, alpha first.
            return System.Drawing.Color.FromArgb(color.A,
                color.R, color.G, color.B);
        }

        public static void ReBind(FrameworkElement ctrl, DependencyProperty dp)
        {
            var bexpr = ctrl.GetBindingExpression(dp);
            // Pushes the current source value to the target again; ctrl must already have a
            // binding on dp.
            bexpr.UpdateTarget();
        }

        public static void AddRoutedEventHandler(Type classType, string eventName, RoutedEventAction method)
        {
            RoutedEvent[] evs = EventManager.GetRoutedEvents();
            // Takes the first registered event whose name contains eventName, ignoring case, so
            // "click" matches "Click" but also any longer name that contains it and is listed
            // first. When nothing matches, no handler is registered.
            RoutedEvent _evItem = evs.Where(item => item.Name.ToUpper().Contains(eventName.ToUpper())).FirstOrDefault();
            if (_evItem != null)
                EventManager.RegisterClassHandler(classType,
                     _evItem, new RoutedEventHandler(method));
        }

        public static void AddRoutedEventHandlerExact(Type classType, string eventName, RoutedEventAction method)
        {
            RoutedEvent[] evs = EventManager.GetRoutedEvents();
            // Needs the exact, case-sensitive name, and as in the loose version a miss registers
            // nothing.
            RoutedEvent _evItem = evs.Where(item => item.Name == eventName).FirstOrDefault();
            if (_evItem != null)
                EventManager.RegisterClassHandler(classType,
                     _evItem, new RoutedEventHandler(method));
        }

        public static object GetXamlObject(string text)
        {
            object result = null;
            using (StringReader stringReader = new StringReader(text))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    // Parses the text as XAML markup and returns the root of the object graph it
                    // builds; both readers are closed once Load returns.
                    result = XamlReader.Load(xmlReader);
                }
            }
            return result;
        }

        public static string GetImageResourceName(string psAssemblyName, string psResourceName)
        {
            string sUri = string.Format("pack://application:,,,/{0};component/{1}", psAssemblyName, psResourceName);
            return sUri;
        }

        public static ImageSource GetImageSource(string path)
        {
            // RelativeOrAbsolute lets the same call take a pack URI built by GetImageResourceName
            // or a relative path.
            BitmapImage _source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            return _source;
        }
    }
}
