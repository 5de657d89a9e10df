using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Entry drawn with the app's font and colours by the platform renderer.
    /// </summary>
    public class DefaultEntry : Entry
    {
    }
}
