using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Picker drawn without border by the platform renderer.
    /// </summary>
    public class MyPicker : Picker
    {
    }
}
