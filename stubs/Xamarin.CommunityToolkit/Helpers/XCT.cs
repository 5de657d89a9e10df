// Stand-in for Xamarin.CommunityToolkit (not served here): the toolkit's init; nothing needs setting up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
