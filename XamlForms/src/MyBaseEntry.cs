using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Entry drawn without underline by the platform renderer.
    /// </summary>
    public class MyBaseEntry : Entry
    {
    }
}
