using Android.Graphics;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// A bitmap as CropImageView shows it.
    /// </summary>
    public class RotateBitmap
    {
        public Bitmap Bitmap { get; private set; }

        public RotateBitmap(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }
    }
}
