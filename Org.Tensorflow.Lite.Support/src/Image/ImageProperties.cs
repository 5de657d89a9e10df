/*
 * Wraps the Java ImageProperties class with only the constructor the runtime uses to wrap an
 * existing Java instance from its handle and ownership.
 */
using System;
using Android.Runtime;

namespace Org.Tensorflow.Lite.Support.Image {

	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ImageProperties']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/ImageProperties", DoNotGenerateAcw=true)]
	public partial class ImageProperties : global::Java.Lang.Object {

		protected ImageProperties (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
