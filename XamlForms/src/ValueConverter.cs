using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// An amount to its text with two decimals, in the culture of the binding.
    /// </summary>
    public class ValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IFormattable amount ? amount.ToString("0.00", culture) : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(value as string, NumberStyles.Number, culture, out var amount) ? amount : 0m;
        }
    }
}
