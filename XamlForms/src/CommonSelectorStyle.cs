using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Colours and cell template shared by the selector pages (country, currency, project).
    /// </summary>
    public static class CommonSelectorStyle
    {
        public static Color lightGraycolor = Color.FromHex("#F2F2F2");

        public static Color grayColor = Color.Gray;

        public static Color darkGrayColor = Color.FromHex("#464A4A");

        /// <summary>
        /// Cell showing an image beside a text and a detail, each bound to the named property.
        /// </summary>
        public static DataTemplate GetCellWithImageTemplate(ref Color textColor, ref Color detailColor, string textProperty, string detailProperty, string imageProperty)
        {
            var template = new DataTemplate(typeof(ImageCell));
            template.SetValue(TextCell.TextColorProperty, textColor);
            template.SetValue(TextCell.DetailColorProperty, detailColor);
            template.SetBinding(TextCell.TextProperty, textProperty);
            template.SetBinding(TextCell.DetailProperty, detailProperty);
            template.SetBinding(ImageCell.ImageSourceProperty, imageProperty);
            return template;
        }
    }
}
