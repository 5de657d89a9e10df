// Stand-in for Mono.Android (not on this host): Android.Hardware.Camera. This host has no camera:
// there are none to count, and Open() answers null as Android does on a device without a back camera,
// so no camera object is ever handed out.
using System.Collections.Generic;

namespace Android.Hardware
{
    public partial class Camera : Java.Lang.Object
    {
        Camera()
        {
        }

        public static int NumberOfCameras
        {
            get { return 0; }
        }

        public static Camera Open()
        {
            return null;
        }

        public static void GetCameraInfo(int cameraId, CameraInfo cameraInfo)
        {
            // Every id throws here, which matches NumberOfCameras being 0; Android throws only for
            // an id that is out of range.
            throw new Java.Lang.RuntimeException("Camera " + cameraId + " does not exist");
        }

        public Parameters GetParameters()
        {
            return new Parameters();
        }

        public void SetParameters(Parameters parameters)
        {
        }

        public void SetDisplayOrientation(int degrees)
        {
        }

        public void SetPreviewCallback(IPreviewCallback cb)
        {
        }

        public void SetPreviewDisplay(Android.Views.ISurfaceHolder holder)
        {
        }

        public void StartPreview()
        {
        }

        public void StopPreview()
        {
        }

        public void AutoFocus(IAutoFocusCallback cb)
        {
        }

        public void CancelAutoFocus()
        {
        }

        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
        }

        public void Lock()
        {
        }

        public void Reconnect()
        {
        }

        public void Release()
        {
        }

        public partial class Parameters : Java.Lang.Object
        {
            public const string FlashModeOff = "off";
            public const string FlashModeTorch = "torch";
            public const string FocusModeAuto = "auto";
            public const string FocusModeMacro = "macro";
            public const string FocusModeContinuousPicture = "continuous-picture";

            public string FlashMode { get; set; }

            public string FocusMode { get; set; }

            public int JpegQuality { get; set; }

            public Android.Graphics.ImageFormatType PictureFormat { get; set; }

            public Size PictureSize { get; private set; }

            /// <summary>
            /// These lists stay empty in this stub; on Android they are filled from the camera's
            /// capabilities.
            /// </summary>
            public IList<string> SupportedFocusModes { get; } = new List<string>();

            public IList<Size> SupportedPictureSizes { get; } = new List<Size>();

            public IList<Size> SupportedPreviewSizes { get; } = new List<Size>();

            public void SetPictureSize(int width, int height)
            {
                PictureSize = new Size(width, height);
            }

            public void SetPreviewSize(int width, int height)
            {
            }

            public void SetRotation(int rotation)
            {
            }
        }

        public partial class CameraInfo : Java.Lang.Object
        {
            public CameraFacing Facing { get; set; }

            public int Orientation { get; set; }
        }

        public partial class Size : Java.Lang.Object
        {
            internal Size(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; private set; }

            public int Height { get; private set; }
        }

        public partial interface IPictureCallback
        {
            void OnPictureTaken(byte[] data, Camera camera);
        }

        public partial interface IPreviewCallback
        {
            void OnPreviewFrame(byte[] data, Camera camera);
        }

        public partial interface IShutterCallback
        {
            void OnShutter();
        }

        public partial interface IAutoFocusCallback
        {
            void OnAutoFocus(bool success, Camera camera);
        }
    }

    public enum CameraFacing
    {
        Back = 0,
        Front = 1,
    }
}
