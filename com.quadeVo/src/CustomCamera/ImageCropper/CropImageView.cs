using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// The image being cropped, with the crop frames shown over it.
    /// </summary>
    public class CropImageView : ImageView
    {
        private readonly List<HighlightView> highlightViews = new List<HighlightView>();

        public CropImageView(Context context) : base(context)
        {
        }

        public CropImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetImageBitmapResetBase(Bitmap bitmap, bool resetSupp)
        {
            SetImageRotateBitmapResetBase(new RotateBitmap(bitmap), resetSupp);
        }

        /// <summary>
        /// Shows the bitmap; with resetSupp the view goes back to showing the whole image unzoomed.
        /// </summary>
        public void SetImageRotateBitmapResetBase(RotateBitmap bitmap, bool resetSupp)
        {
            SetImageBitmap(bitmap.Bitmap);
            if (resetSupp)
            {
                ImageMatrix = new Matrix();
            }
        }

        public void AddHighlightView(HighlightView hv)
        {
            highlightViews.Add(hv);
            Invalidate();
        }

        public void ClearHighlightViews()
        {
            highlightViews.Clear();
            Invalidate();
        }
    }
}
