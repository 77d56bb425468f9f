/*
 * Markup extension that lists an enum's members as anonymous objects with an int Value and a
 * DisplayName, so a binding can use them as ItemsSource.
 */
using System;
using System.Linq;
using System.Windows.Markup;

namespace WpfCommon.Controls
{
    public class EnumToItemsSource : MarkupExtension
    {
        private readonly Type _type;

        public EnumToItemsSource(Type type)
        {
            _type = type;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(_type)
                .Cast<object>()
                .Select(e => new { Value = (int)e, DisplayName = e.ToString() });
        }
    }
}
