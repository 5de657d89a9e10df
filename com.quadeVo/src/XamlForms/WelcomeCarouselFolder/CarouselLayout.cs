using Xamarin.Forms;

namespace XamlForms.WelcomeCarouselFolder
{
    /// <summary>
    /// A horizontal scroll view of full-width pages; SelectedIndex is the page shown.
    /// </summary>
    public class CarouselLayout : ScrollView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselLayout), 0, BindingMode.TwoWay);

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
    }
}
