using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Button whose text keeps its case.
    /// </summary>
    public class LowerButton : Button
    {
    }
}
