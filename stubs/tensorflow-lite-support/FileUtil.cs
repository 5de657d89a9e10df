// Stand-in for the Java classes of TensorFlow Lite support (not on this host):
// org.tensorflow.lite.support.common.FileUtil. No model file is packed as an asset of the app here,
// so mapping one fails as it does on a device without it.
namespace org.tensorflow.lite.support.common {

	public static partial class FileUtil {

		public static Java.Nio.MappedByteBuffer loadMappedFile (Android.Content.Context context, string filePath)
		{
			throw new Java.IO.FileNotFoundException (filePath);
		}
	}
}
