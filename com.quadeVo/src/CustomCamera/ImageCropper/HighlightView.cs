using Android.Graphics;
using Android.Views;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// The crop frame shown over the image of a CropImageView: its rectangle, in image
    /// coordinates, is the part of the bitmap that gets cropped.
    /// </summary>
    public class HighlightView
    {
        private RectF cropRect;

        public bool Focused { get; set; }

        public HighlightView(View context)
        {
        }

        public void Setup(Matrix m, Rect imageRect, RectF cropRect, bool maintainAspectRatio)
        {
            this.cropRect = new RectF(cropRect.Left, cropRect.Top, cropRect.Right, cropRect.Bottom);
        }

        /// <summary>
        /// The crop rectangle in whole bitmap pixels, a new Rect on each call.
        /// </summary>
        public Rect CropRect
        {
            get { return new Rect((int)cropRect.Left, (int)cropRect.Top, (int)cropRect.Right, (int)cropRect.Bottom); }
        }
    }
}
