// Stand-in for Plugin.Clipboard (not served here): no system clipboard, so the text goes nowhere.
namespace Plugin.Clipboard
{
    public interface IClipboard
    {
        void SetText(string text);
    }

    public static class CrossClipboard
    {
        public static IClipboard Current { get; } = new NoClipboard();

        private sealed class NoClipboard : IClipboard
        {
            public void SetText(string text)
            {
            }
        }
    }
}
