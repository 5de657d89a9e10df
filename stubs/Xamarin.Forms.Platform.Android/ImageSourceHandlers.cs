// Stand-in for Xamarin.Forms.Platform.Android (the package's Android half): the handlers that turn a
// Forms image source into an Android bitmap (as the Mono.Android stand-in's bitmaps are: size and bytes).
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android
{
    public sealed partial class FileImageSourceHandler
    {
        /// <summary>
        /// Reads File only as a file path and ignores the token; Forms also resolves a name to an
        /// Android drawable resource.
        /// </summary>
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var file = (imagesource as FileImageSource)?.File;
            return Task.FromResult(file == null ? null : BitmapFactory.DecodeFile(file, null));
        }
    }

    public sealed partial class StreamImagesourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var source = imagesource as StreamImageSource;
            if (source?.Stream == null)
                return null;
            using (var stream = await source.Stream(cancelationToken).ConfigureAwait(false))
                return BitmapFactory.DecodeStream(stream, null, null);
        }
    }

    public sealed partial class ImageLoaderSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var uri = (imagesource as UriImageSource)?.Uri;
            if (uri == null)
                return null;
            // Ignores the token and bypasses the UriImageSource cache.
            using (var client = new HttpClient())
            using (var stream = await client.GetStreamAsync(uri).ConfigureAwait(false))
                return BitmapFactory.DecodeStream(stream, null, null);
        }
    }
}
