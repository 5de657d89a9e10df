using Xamarin.Forms;

namespace XamlForms.Utils.CustomComponents
{
    /// <summary>
    /// Logo image of the grey-label partner shown at the bottom of the login and splash pages.
    /// </summary>
    public class GreyLabelComponent : Image
    {
    }
}
