using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace com.quadevo.bratera.MyRenderers
{
    /// <summary>
    /// An image that zooms: a double tap zooms ZoomImage twice around the tapped point, a second one
    /// brings it back to the whole image (ZoomToAspect).
    /// </summary>
    public class ScaleImageView : ImageView
    {
        private const float TapZoomScale = 2f;

        private readonly GestureDetector gestureDetector;
        private float scale = 1f;
        private float focusX;
        private float focusY;

        /// <summary>
        /// The image view whose picture is zoomed.
        /// </summary>
        public ImageView ZoomImage { get; set; }

        public Dictionary<string, string> ImageFeatures { get; set; }

        public ScaleImageView(Context context) : base(context)
        {
            gestureDetector = new GestureDetector(context, new ScaleImageViewGestureDetector(this));
        }

        public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            gestureDetector = new GestureDetector(context, new ScaleImageViewGestureDetector(this));
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return gestureDetector.OnTouchEvent(e) || base.OnTouchEvent(e);
        }

        /// <summary>
        /// Shows the whole image, unzoomed.
        /// </summary>
        public void ZoomToAspect()
        {
            scale = 1f;
            focusX = 0;
            focusY = 0;
            if (ZoomImage != null)
            {
                ZoomImage.ImageMatrix = new Matrix();
            }
        }

        public void TapZoomTo(int x, int y)
        {
            if (scale > 1f)
            {
                ZoomToAspect();
                return;
            }
            scale = TapZoomScale;
            focusX = x;
            focusY = y;
        }

        /// <summary>
        /// Keeps the zoom point inside the view, so the zoomed image still covers it.
        /// </summary>
        public void Cutting()
        {
            focusX = System.Math.Max(0, System.Math.Min(focusX, Width));
            focusY = System.Math.Max(0, System.Math.Min(focusY, Height));
            if (ZoomImage != null && scale > 1f)
            {
                Matrix matrix = new Matrix();
                matrix.SetScale(scale, scale, focusX, focusY);
                ZoomImage.ImageMatrix = matrix;
            }
        }
    }
}
