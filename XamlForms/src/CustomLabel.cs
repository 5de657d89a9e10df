using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Label drawn with the app's font by the platform renderer.
    /// </summary>
    public class CustomLabel : Label
    {
    }
}
