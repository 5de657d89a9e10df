/*
 * Exposes the Java loadMappedFile static method to C#. The context and path are turned into JNI
 * arguments, and the call goes through the class's peer-member table. The returned Java buffer
 * comes back wrapped as a MappedByteBuffer. Local references made for the call are released
 * whether it succeeds or throws.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Common
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.common']/class[@name='FileUtil']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/common/FileUtil", DoNotGenerateAcw=true)]
	public partial class FileUtil : global::Java.Lang.Object {
		/// <summary>
		/// Peer-member table bound to the Java class name; every static call here looks up its Java
		/// method in it by name and signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/FileUtil", typeof (FileUtil));

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer tells it who owns the
		/// handle.
		/// </summary>
		protected FileUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.common']/class[@name='FileUtil']/method[@name='loadMappedFile' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("loadMappedFile", "(Landroid/content/Context;Ljava/lang/String;)Ljava/nio/MappedByteBuffer;", "")]
		public unsafe static global::Java.Nio.MappedByteBuffer LoadMappedFile (global::Android.Content.Context context, string filePath)
		{
			// The path becomes a Java string local reference, which the finally block deletes
			// after the call.
			IntPtr native_filePath = JNIEnv.NewString (filePath);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is sent as a null handle instead of failing on the C# side.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_filePath);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("loadMappedFile.(Landroid/content/Context;Ljava/lang/String;)Ljava/nio/MappedByteBuffer;", __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which then
				// releases it.
				return global::Java.Lang.Object.GetObject<global::Java.Nio.MappedByteBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_filePath);
				// Keeps the context wrapper alive until the native call has finished with its
				// handle.
				GC.KeepAlive (context);
			}
		}
	}
}
