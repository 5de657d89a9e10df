// Stand-in for Mono.Android (not on this host): Android.Graphics.Pdf.PdfRenderer. Nothing is drawn on
// this host: the page count is read from the file's page objects, a page has the Letter size in
// points, and rendering leaves the bitmap as it was.
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Graphics.Pdf
{
    public partial class PdfRenderer : Java.Lang.Object
    {
        public PdfRenderer(Android.OS.ParcelFileDescriptor input)
        {
            var text = Encoding.Latin1.GetString(System.IO.File.ReadAllBytes(input.File.Path));
            PageCount = Regex.Matches(text, @"/Type\s*/Page(?!s)").Count;
        }

        public int PageCount { get; private set; }

        public Page OpenPage(int index)
        {
            if (index < 0 || index >= PageCount)
                throw new Java.Lang.IllegalArgumentException("Invalid page index");
            return new Page(index);
        }

        public void Close()
        {
        }

        public partial class Page : Java.Lang.Object
        {
            internal Page(int index)
            {
                Index = index;
            }

            public int Index { get; private set; }

            public int Width
            {
                get { return 612; }
            }

            public int Height
            {
                get { return 792; }
            }

            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
            }

            public void Close()
            {
            }
        }
    }

    public enum PdfRenderMode
    {
        ForDisplay = 1,
        ForPrint = 2,
    }
}
