// Stand-in for Xamarin.TensorFlow.Lite (not served here): org.tensorflow.lite.DataType, the element
// type of a tensor.
namespace Xamarin.TensorFlow.Lite {

	public sealed partial class DataType : Java.Lang.Enum {

		public static DataType Float32 { get; } = new DataType ();

		public static DataType Uint8 { get; } = new DataType ();

		DataType ()
		{
		}
	}
}
