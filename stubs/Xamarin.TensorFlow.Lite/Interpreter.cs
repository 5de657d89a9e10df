// Stand-in for Xamarin.TensorFlow.Lite (not served here): org.tensorflow.lite.Interpreter. There is
// no TensorFlow Lite runtime on this host, so the interpreter only takes its model and options.
namespace Xamarin.TensorFlow.Lite {

	public partial class Interpreter : Java.Lang.Object {

		public Interpreter (Java.Nio.ByteBuffer byteBuffer, Options options)
		{
		}

		public partial class Options : Java.Lang.Object {

			public Options SetNumThreads (int numThreads)
			{
				return this;
			}
		}
	}
}
