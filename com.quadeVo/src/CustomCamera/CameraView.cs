using Android.Content;
using Android.Util;
using Android.Views;

namespace com.quadeVo.CustomCamera
{
    /// <summary>
    /// The surface the camera preview is drawn on (camera_surfaceview of the camera layout).
    /// </summary>
    public class CameraView : SurfaceView
    {
        public CameraView(Context context) : base(context)
        {
        }

        public CameraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
