/*
 * Turns a bool into its opposite, both ways.
 */
namespace WpfCommon.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class InverseBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes without a check, so null throws NullReferenceException and a non-bool throws
            // InvalidCastException.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
