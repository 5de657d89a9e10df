using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// The arguments of a list view's ItemSelected event to the selected item.
    /// </summary>
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SelectedItemChangedEventArgs)?.SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
