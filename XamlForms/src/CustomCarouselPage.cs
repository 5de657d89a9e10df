namespace XamlForms
{
    using Xamarin.Forms;

    /// <summary>
    /// Custom carousel page.
    /// </summary>
    public class CustomCarouselPage : CarouselPage
    {
    }
}
