using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Footer of a list that shows only part of its items, with the message saying so.
    /// </summary>
    public class TruncatedListViewFooter : ContentView
    {
        public TruncatedListViewFooter(string message)
        {
            Padding = new Thickness(10);
            Content = new Label
            {
                Text = message,
                FontSize = 13,
                TextColor = Color.Gray,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }
    }
}
