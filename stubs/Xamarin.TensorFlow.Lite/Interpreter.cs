// Stand-in for Xamarin.TensorFlow.Lite (not served here): org.tensorflow.lite.Interpreter. There is
// no TensorFlow Lite runtime on this host, so the interpreter only takes its model and options, and
// asking it about its tensors or to run fails as with a model it cannot read.
using System.Collections.Generic;

namespace Xamarin.TensorFlow.Lite {

	public partial class Interpreter : Java.Lang.Object {

		public Interpreter (Java.Nio.ByteBuffer byteBuffer, Options options)
		{
		}

		public Tensor GetOutputTensor (int outputIndex)
		{
			throw new Java.Lang.IllegalArgumentException ("No TensorFlow Lite runtime on this host.");
		}

		public void RunForMultipleInputsOutputs (Java.Lang.Object [] inputs, IDictionary<Java.Lang.Integer, Java.Lang.Object> outputs)
		{
			throw new Java.Lang.IllegalArgumentException ("No TensorFlow Lite runtime on this host.");
		}

		public partial class Options : Java.Lang.Object {

			public Options SetNumThreads (int numThreads)
			{
				return this;
			}
		}
	}
}
