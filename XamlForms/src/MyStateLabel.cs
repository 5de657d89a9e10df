using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Label of an item's state, drawn centred in its state frame.
    /// </summary>
    public class MyStateLabel : Label
    {
        public MyStateLabel()
        {
            FontSize = 12;
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }
}
