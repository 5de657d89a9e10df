using Xamarin.Forms;

namespace XamlForms.Utils.CustomComponents
{
    /// <summary>
    /// Date picker that can be cleared: CleanDate empties the shown text and AssignValue, called
    /// once a date is picked and _originalFormat restored, reports the picked date.
    /// </summary>
    public class CustomizedDatePicker : DatePicker
    {
        public string _originalFormat;

        public CustomizedDatePicker()
        {
            _originalFormat = Format;
        }

        public void AssignValue()
        {
            OnPropertyChanged(DateProperty.PropertyName);
        }

        public void CleanDate()
        {
            Format = string.Empty;
        }
    }
}
