/*
 * Holds image-related constants and a lazily created shared JPEG resizer, and raises an image's
 * stored resolution to a minimum DPI. SetMinimumImageResolution copies the input into a new memory
 * stream and decodes the original with System.Drawing. Only when either axis is below the
 * requested DPI does it re-encode the image into that stream with the raised resolution and the
 * given quality. Otherwise the returned stream holds the unchanged input bytes. When decoding
 * fails with an ArgumentException, a second decode attempt chooses which cause to log, and the
 * method returns null.
 */
using Bratera.Foundations.ImageToolKit;
using static Bratera.Service.Common.Platform;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace NoteDeFraisPortable
{
    public static class ImageHelpers
    {
        public const int MaxLegalStoragePhotoSizePx = 1024;
        public const float MinimumImageDpiForLegalStorage = 201f;
        public const int QualityLevelForLegalStorage = 70;

        public const int JpegCompressionLevelForCdc = 35;

        public const string GetImageNotAllowedTrace = "$GetImage NotAllowed : CompanyId: {0}, CallerIp: {1}";

        public static IImageResizer JpegResizer { get => _jpegResizer.Value; }
        /// <summary>
        /// Lazy delays building the resizer until JpegResizer is first read, and then shares one
        /// instance. The logger passed in is null when no service logger is set.
        /// </summary>
        public static readonly Lazy<IImageResizer> _jpegResizer = new Lazy<IImageResizer>(() => new DrawingCommonJpegResizer(CurrentPlatform.ServiceLogger?.InnerLogger.AsLoggerFor<DrawingCommonJpegResizer>()));

        /// <summary>
        /// Return a copy of the image submitted having both X and Y resolution greater or equal to Dpi
        /// Returns null if the parameters where invalid
        /// </summary>
        /// <param name="imageContent"></param>
        /// <param name="dpi"></param>
        /// <param name="quality"></param>
        public static MemoryStream SetMinimumImageResolution(Stream imageContent, float dpi, int quality)
        {
            // Null or empty input gives null. Length and Position are used below, so the stream
            // must be seekable.
            if (imageContent == null || imageContent.Length == 0)
                return null;

            // The caller owns this stream. Both CopyTo and Save leave its position at the end, so
            // the reader must rewind it first.
            var ms = new MemoryStream();
            // Copying leaves the source stream at its end, so it is moved back to where the copy
            // started before the Bitmap below reads it.
            var startPosition = imageContent.Position;
            imageContent.CopyTo(ms);
            imageContent.Position = startPosition;

            try
            {
                using (var originalImage = new Bitmap(imageContent))
                {
                    var hDpi = originalImage.HorizontalResolution;
                    var vDpi = originalImage.VerticalResolution;

                    // Only the axes below the target are raised. For example, with dpi 201 an
                    // image at 96x96 becomes 201x201, and one at 300x150 becomes 300x201.
                    if (hDpi < dpi || vDpi < dpi)
                    {
                        hDpi = Math.Max(hDpi, dpi);
                        vDpi = Math.Max(vDpi, dpi);

                        (EncoderParameters encoderParams, ImageCodecInfo imageCodecInfo) = DrawingCommonHelpers.GetImageEncoder(originalImage.RawFormat, quality);

                        originalImage.SetResolution(hDpi, vDpi);

                        // Truncating first makes the re-encoded image replace the copied original
                        // bytes instead of being appended after them.
                        ms.SetLength(0);
                        originalImage.Save(ms, imageCodecInfo, encoderParams);
                    }
                }
                return ms;
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException, which Bitmap raises for images it rejects, reaches this
                // handler; other exceptions propagate. Image.FromStream is tried again only to
                // choose the log message. If it succeeds, the image is logged as too large in one
                // dimension; if it fails, it is logged as invalid.
                try
                {
                    using (Image.FromStream(imageContent))
                    { }

                    CurrentPlatform.ServiceLogger?.TrackTrace($"Exception;InvalidDimension;stream is a PNG image file with a single dimension greater than 65,535 pixels;{e}");
                }
                catch
                {
                    CurrentPlatform.ServiceLogger?.TrackTrace($"Exception;InvalidImage;stream is either a corrupt image or not an image at all;{e}");
                }
                return null;
            }
        }
    }
}
