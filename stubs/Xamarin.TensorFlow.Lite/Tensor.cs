// Stand-in for Xamarin.TensorFlow.Lite (not served here): org.tensorflow.lite.Tensor, as bound
// signatures name it.
namespace Xamarin.TensorFlow.Lite {

	public partial class Tensor : Java.Lang.Object {

		public int [] Shape ()
		{
			return new int [0];
		}
	}
}
