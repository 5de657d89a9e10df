/*
 * Declares the C# wrapper for the Java generic class SequentialProcessor, with T as its Java type
 * parameter. It only has the handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Common
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.common']/class[@name='SequentialProcessor']"
	[Register ("org/tensorflow/lite/support/common/SequentialProcessor", DoNotGenerateAcw = true)]
	[Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public partial class SequentialProcessor : Java.Lang.Object
	{
		// The runtime calls this to wrap an existing Java instance.
		protected SequentialProcessor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
