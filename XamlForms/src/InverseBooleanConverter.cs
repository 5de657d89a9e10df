/*
 * Inverts boolean values for bindings in both directions, so a bound view writing back gets the
 * same negation.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// true to false and false to true, both ways.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boolean true, including null or a non-bool value, converts to
            // true.
            return !(value is bool boolValue && boolValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }
    }
}
