using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// A state colour given as hexadecimal text ("#RRGGBB") to a Forms colour; a Color is passed on
    /// and anything else gives the default colour.
    /// </summary>
    public class StateColorToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
                return color;
            return value is string hex && !string.IsNullOrWhiteSpace(hex) ? Color.FromHex(hex) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? color.ToHex() : null;
        }
    }
}
