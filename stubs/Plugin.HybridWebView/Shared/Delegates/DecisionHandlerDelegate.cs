// Stand-in for Plugin.HybridWebView (not served here): what a navigation start hands its handlers.
namespace Plugin.HybridWebView.Shared.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }
    }
}
