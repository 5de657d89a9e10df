/*
 * Static helpers for the image cropper: rotating and fitting bitmaps, and checking or requesting
 * runtime permissions. Permission checks branch on the SDK level. Below M (API 23), permissions
 * are treated as granted. From M to below Tiramisu, storage means READ_EXTERNAL_STORAGE. From
 * Tiramisu on, storage means READ_MEDIA_IMAGES. Request results come back to the activity's
 * permission callback with the Constants request code. ShowErrorMessageCameraStoragePermission
 * reads the current grant state and shows a localized toast.
 */
using System;
using Android;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Content.PM;

namespace com.quadeVo.CustomCamera.ImageCropper
{
	public class Util
	{


		/// <summary>
		/// Rotates around the bitmap centre. It returns the input unchanged when degreesRight is 0,
		/// the bitmap is null, or an OutOfMemoryError occurs. When a new bitmap is created, the
		/// input is recycled, so callers must use only the returned bitmap.
		/// </summary>
		public static Bitmap RotateImage (Bitmap bitmapToRotate, int degreesRight)
		{
			if (degreesRight != 0 && bitmapToRotate != null) {
				Matrix matrix = new Matrix ();
				matrix.SetRotate (degreesRight, bitmapToRotate.Width / 2f, bitmapToRotate.Height / 2f);
				try {
					Bitmap bm = Bitmap.CreateBitmap (bitmapToRotate, 0, 0, bitmapToRotate.Width, bitmapToRotate.Height, matrix, true);
					// CreateBitmap can hand back the same instance; the source is recycled only
					// when a different bitmap came back.
					if (bitmapToRotate != bm) {
						bitmapToRotate.Recycle ();
						return bm;
					}
				} catch (Java.Lang.OutOfMemoryError) {
				}
			}
			return bitmapToRotate;
		}



		/// <summary>
		/// Fits source into targetWidth x targetHeight. The scaler matrix passed in is changed by
		/// SetScale when scaling is needed.
		/// </summary>
		public static Bitmap Transform (Matrix scaler,
									   Bitmap source,
									   int targetWidth,
									   int targetHeight,
									   bool scaleUp)
		{
			var deltaX = source.Width - targetWidth;
			var deltaY = source.Height - targetHeight;
			// Path with no scaling: the source is centred on a new ARGB canvas and cropped where
			// it is larger. Example: source 100x300, target 200x200 gives src (0,50,100,250) and
			// dst (50,0,150,200).
			if (!scaleUp && (deltaX < 0 || deltaY < 0)) {
				Bitmap b2 = Bitmap.CreateBitmap (targetWidth, targetHeight, Bitmap.Config.Argb8888);
				Canvas c = new Canvas (b2);

				int deltaXHalf = Math.Max (0, deltaX / 2);
				int deltaYHalf = Math.Max (0, deltaY / 2);
				Rect src = new Rect (
						deltaXHalf,
						deltaYHalf,
						deltaXHalf + Math.Min (targetWidth, source.Width),
						deltaYHalf + Math.Min (targetHeight, source.Height));
				int dstX = (targetWidth - src.Width ()) / 2;
				int dstY = (targetHeight - src.Height ()) / 2;
				Rect dst = new Rect (
						dstX,
						dstY,
						targetWidth - dstX,
						targetHeight - dstY);
				c.DrawBitmap (source, src, dst, null);
				return b2;
			}
			float bitmapWidthF = source.Width;
			float bitmapHeightF = source.Height;

			float bitmapAspect = bitmapWidthF / bitmapHeightF;
			float viewAspect = (float) targetWidth / targetHeight;

			// The scale matches the side that would otherwise fall short, and the other side is
			// cropped later. Example: 400x200 into 100x100 has aspect 2 > 1, so scale is 100/200 =
			// 0.5, giving 200x100.
			if (bitmapAspect > viewAspect) {
				float scale = targetHeight / bitmapHeightF;
				// A scale from 0.9 to 1 inclusive is skipped, so the source is cropped at its own
				// size instead of being resampled.
				if (scale < .9F || scale > 1F) {
					scaler.SetScale (scale, scale);
				} else {
					scaler = null;
				}
			} else {
				float scale = targetWidth / bitmapWidthF;
				if (scale < .9F || scale > 1F) {
					scaler.SetScale (scale, scale);
				} else {
					scaler = null;
				}
			}

			Bitmap b1;
			if (scaler != null) {
				b1 = Bitmap.CreateBitmap (source, 0, 0,
						source.Width, source.Height, scaler, true);
			} else {
				b1 = source;
			}

			// Centre crop: half the overflow is cut from each side. In the 200x100 example, dx1 =
			// 100, so the crop starts at x = 50.
			int dx1 = Math.Max (0, b1.Width - targetWidth);
			int dy1 = Math.Max (0, b1.Height - targetHeight);

			Bitmap bm = Bitmap.CreateBitmap (
					b1,
					dx1 / 2,
					dy1 / 2,
					targetWidth,
					targetHeight);

			// Only the intermediate scaled bitmap is recycled; the source stays owned by the
			// caller.
			if (b1 != source) {
				b1.Recycle ();
			}

			return bm;
		}




		/// <summary>
		/// Returns false for a null activity and true below M. Otherwise it checks the storage
		/// permission that matches the SDK level.
		/// </summary>
		public static bool IsStoragePermissionGranted (Activity activity)
		{
			if (activity == null)
				return false;
			//BUILD.VERSION_CODES.M = API 23
			if (Build.VERSION.SdkInt < BuildVersionCodes.M) {
				return true;
			} else if (Build.VERSION.SdkInt >= BuildVersionCodes.M && Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) {
				return (activity.CheckSelfPermission (Manifest.Permission.ReadExternalStorage) == Permission.Granted);
			} else if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) {
				return (activity.CheckSelfPermission (Manifest.Permission.ReadMediaImages) == Permission.Granted);
			}
			return false;
		}

		

		/// <summary>
		/// Below M this returns true; from M on, it checks coarse location only.
		/// </summary>
		public static bool IsLocationPermissionGranted (Activity activity)
		{
			if (activity == null)
				return false;
			//BUILD.VERSION_CODES.M = API 23
			if (Build.VERSION.SdkInt < BuildVersionCodes.M) {
				return true;
			} else if (Build.VERSION.SdkInt >= BuildVersionCodes.M ) {
				return (activity.CheckSelfPermission (Manifest.Permission.AccessCoarseLocation) == Permission.Granted);
			}
			return false;
		}

		public static bool IsCameraPermissionGranted (Activity activity)
		{
			if (activity == null)
				return false;
			//BUILD.VERSION_CODES.M = API 23
			if (Build.VERSION.SdkInt < BuildVersionCodes.M) {
				return true;
			} else if (Build.VERSION.SdkInt >= BuildVersionCodes.M ) {
				return (activity.CheckSelfPermission (Manifest.Permission.Camera) == Permission.Granted);
			}
			return false;
		}

		/// <summary>
		/// Returns false on every version below Tiramisu, as well as for a null activity. Only
		/// Tiramisu and later check POST_NOTIFICATIONS.
		/// </summary>
		public static bool IsNotificationPermissionGranted(Activity activity)
        {
			if (activity == null)
				return false;

			//For T
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
			{
				return (activity.CheckSelfPermission(Manifest.Permission.PostNotifications) == Permission.Granted);
			}
			return false;
		}


		/// <summary>
		/// Below M nothing is requested. The result arrives with request code
		/// Constants.CameraPermission.
		/// </summary>
		public static void RequestCameraPermission (Activity activity)
		{
			if (activity == null)
				return;
			
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M) {
				activity.RequestPermissions (new string[] { Manifest.Permission.Camera }, Constants.CameraPermission);
				return;
			}
		}

		/// <summary>
		/// Asks for the camera and the storage permission for this SDK level in one dialog, under
		/// Constants.CameraStoragePermission. Below M nothing happens.
		/// </summary>
		public static void RequestCameraAndStoragePermission (Activity activity)
		{
			if (activity == null)
				return;
			else if (Build.VERSION.SdkInt >= BuildVersionCodes.M && Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) {
				activity.RequestPermissions (new string[] { Manifest.Permission.Camera, Manifest.Permission.ReadExternalStorage }, Constants.CameraStoragePermission);
				return;
			}
			//For T
			else if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) {
				activity.RequestPermissions (new string[] { Manifest.Permission.Camera, Manifest.Permission.ReadMediaImages }, Constants.CameraStoragePermission);
				return;
			}
		}

		/// <summary>
		/// Storage-only request under Constants.StoragePermission, with the same version split as
		/// the storage check.
		/// </summary>
		public static void RequestStoragePermission (Activity activity)
		{
			if (activity == null)
				return;
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M && Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) {
				activity.RequestPermissions (new string[] { Manifest.Permission.ReadExternalStorage }, Constants.StoragePermission);
				return;
			}
			//For T
			else if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) {
				activity.RequestPermissions (new string[] { Manifest.Permission.ReadMediaImages }, Constants.StoragePermission);
				return;
			}
		}

		public static void ShowErrorMessageCameraStoragePermission (int requestCode, string permission, Activity activity)
		{
			if (activity == null)
				return;
			//Test by modulo'ing it with 256 (255 + 1)
			if ((requestCode & 0xff) != Constants.MultiplePermission) {
				if (permission == "android.permission.CAMERA" ||
				    permission == "android.permission.READ_EXTERNAL_STORAGE" ||
					permission == "android.permission.READ_MEDIA_IMAGES") {
					// The message depends on the current grant state, not on which permission was
					// passed. Both denied shows the combined text, only storage denied shows the
					// storage text, only camera denied shows the camera text, and nothing is shown
					// when both are granted.
					if (!IsStoragePermissionGranted(activity)) {
						if (!IsCameraPermissionGranted (activity)) {
							ViewExtensions.ShowToast(activity,
                                      NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.cameraStorage.permissionDenied"), "", NoteDeFraisPortable.Device.ToastState.Error);
						} else {
							ViewExtensions.ShowToast(activity,
                                       NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("storage.error.access"), "", NoteDeFraisPortable.Device.ToastState.Error);
						}
					} else {
						if (!IsCameraPermissionGranted (activity)) {
							ViewExtensions.ShowToast(activity,
							               NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.camera.permissionDenied"), "", NoteDeFraisPortable.Device.ToastState.Error);
						}
					}
				}
			}
		}


	}
}
