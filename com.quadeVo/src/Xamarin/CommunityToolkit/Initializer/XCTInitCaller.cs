/*
 * Wraps the Xamarin Community Toolkit initialization call; holds no state.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
