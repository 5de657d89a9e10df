/*
 * A tabbed page that adds no child pages, so it starts with no tabs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    public class MyTabbedPage : TabbedPage
    {

        public MyTabbedPage()
        {
        }

    }
}
