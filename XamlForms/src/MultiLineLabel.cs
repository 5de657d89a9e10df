using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Label showing a fixed number of lines; -1 leaves the line count to the platform.
    /// </summary>
    public class MultiLineLabel : Label
    {
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(nameof(Lines), typeof(int), typeof(MultiLineLabel), -1);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
