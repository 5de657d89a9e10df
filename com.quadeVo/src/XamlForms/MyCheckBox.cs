using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// A yes / no / undefined choice: IsChecked is true, false or null.
    /// </summary>
    public class MyCheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(MyCheckBox), null, BindingMode.TwoWay);

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
