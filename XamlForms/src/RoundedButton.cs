using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Button drawn with rounded corners by the platform renderer.
    /// </summary>
    public class RoundedButton : Button
    {
    }
}
