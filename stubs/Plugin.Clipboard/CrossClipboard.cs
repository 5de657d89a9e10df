// Stand-in for Plugin.Clipboard (not served here): no system clipboard, so the text is kept in memory.
namespace Plugin.Clipboard
{
    public interface IClipboard
    {
        void SetText(string text);
    }

    public static class CrossClipboard
    {
        public static IClipboard Current { get; } = new InMemoryClipboard();

        private sealed class InMemoryClipboard : IClipboard
        {
            private string text;

            public void SetText(string text)
            {
                this.text = text;
            }
        }
    }
}
