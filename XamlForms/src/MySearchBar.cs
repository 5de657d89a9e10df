using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Search bar drawn with the app's colours by the platform renderer.
    /// </summary>
    public class MySearchBar : SearchBar
    {
    }
}
