using System.Drawing.Imaging;
using System.Linq;

namespace Bratera.Foundations.ImageToolKit
{
    public static class DrawingCommonHelpers
    {
        /// <summary>
        /// The encoder of the image's format (JPEG when the format has none) with the given quality (0 to 100).
        /// </summary>
        public static (EncoderParameters encoderParams, ImageCodecInfo imageCodecInfo) GetImageEncoder(ImageFormat rawFormat, int quality)
        {
            var encoders = ImageCodecInfo.GetImageEncoders();
            var codec = encoders.FirstOrDefault(c => c.FormatID == rawFormat.Guid) ?? encoders.First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
            return (parameters, codec);
        }
    }
}
