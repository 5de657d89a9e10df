// Stand-in for the Java classes of TensorFlow Lite support (not on this host):
// org.tensorflow.lite.support.tensorbuffer, a float buffer of a fixed shape held in memory.
using System.Linq;
using Xamarin.TensorFlow.Lite;

namespace org.tensorflow.lite.support.tensorbuffer {

	public abstract partial class TensorBuffer {

		protected int [] shape;

		public static TensorBuffer createFixedSize (int [] shape, DataType dataType)
		{
			if (dataType != DataType.Float32)
				throw new Java.Lang.IllegalArgumentException ("This stand-in makes FLOAT32 buffers only.");
			return new TensorBufferFloat (shape);
		}

		protected static int computeFlatSize (int [] shape)
		{
			return shape.Aggregate (1, (size, dimension) => size * dimension);
		}

		public int [] getShape ()
		{
			return (int []) shape.Clone ();
		}

		public void loadArray (float [] src)
		{
			loadArray (src, shape);
		}

		public abstract void loadArray (float [] src, int [] shape);

		public abstract float [] getFloatArray ();
	}

	public sealed partial class TensorBufferFloat : TensorBuffer {

		float [] data;

		internal TensorBufferFloat (int [] shape)
		{
			this.shape = (int []) shape.Clone ();
			data = new float [computeFlatSize (shape)];
		}

		public override void loadArray (float [] src, int [] shape)
		{
			if (src.Length != computeFlatSize (shape))
				throw new Java.Lang.IllegalArgumentException ("The size of the array to be loaded does not match the specified shape.");
			// Takes the new shape even on a fixed-size buffer; the library rejects a shape that
			// differs from a fixed-size buffer's own.
			this.shape = (int []) shape.Clone ();
			data = (float []) src.Clone ();
		}

		public override float [] getFloatArray ()
		{
			return (float []) data.Clone ();
		}
	}
}
