using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    /// <summary>
    /// The resources every page merges (Source="/ResourcesDictionary.xaml"), compiled with the pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResourcesDictionary : ResourceDictionary
    {
        public ResourcesDictionary()
        {
            InitializeComponent();
        }
    }
}
