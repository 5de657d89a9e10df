// Stand-in for Xamarin.CommunityToolkit (not served here): its XAML namespace, for the CLR namespaces the XAML uses.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
