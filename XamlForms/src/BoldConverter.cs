/*
 * Binding converter between a bool and bold or normal font attributes, in both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// true to bold text, anything else to normal text.
    /// </summary>
    public class BoldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives Bold; false, null or a value of any other type gives None.
            return value is bool isBold && isBold ? FontAttributes.Bold : FontAttributes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Gives true when the attributes include Bold, even combined with Italic; any other
            // value gives false.
            return value is FontAttributes fontAttributes && fontAttributes.HasFlag(FontAttributes.Bold);
        }
    }
}
