using Bratera.Foundations.Logger;

namespace Bratera.Foundations.ImageToolKit
{
    /// <summary>
    /// JPEG resizer built on System.Drawing, tracing through the given logger.
    /// </summary>
    public class DrawingCommonJpegResizer : IImageResizer
    {
        private readonly ILogger<DrawingCommonJpegResizer> logger;

        public DrawingCommonJpegResizer(ILogger<DrawingCommonJpegResizer> logger)
        {
            this.logger = logger;
        }
    }
}
