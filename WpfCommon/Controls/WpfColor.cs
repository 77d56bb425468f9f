/*
 * Pairs a colour name with a brush as two independent settable properties that nothing keeps in
 * sync.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace WpfCommon.Controls
{
    public class WpfColor
    {
        // Name of color.
        public string Name { get; set; }

        // Brush using above color
        public SolidColorBrush Brush { get; set; }

        public WpfColor()
        {
        }
    }
}
