/*
 * Exposes the Java static mapValueToLabels helper to managed code. The managed label list is
 * converted to a Java list local reference. That reference, the tensor buffer's handle and the
 * offset go through a stack-allocated argument array to the static Java method. The returned Java
 * list is wrapped as a managed IList<string>. Afterwards the local list reference is deleted, and
 * both managed arguments are kept alive until the call has finished.
 */
using Android.Runtime;
using System;
using Java.Interop;
using Java.Lang;
namespace Org.Tensorflow.Lite.Support.Label
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='LabelUtil']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/label/LabelUtil", DoNotGenerateAcw=true)]
	public partial class LabelUtil : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/label/LabelUtil", typeof (LabelUtil));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java reference; transfer decides who owns it.
		/// </summary>
		protected LabelUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='LabelUtil']/method[@name='mapValueToLabels' and count(parameter)=3 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer'] and parameter[2][@type='java.util.List&lt;java.lang.String&gt;'] and parameter[3][@type='int']]"
		[Register ("mapValueToLabels", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Ljava/util/List;I)Ljava/util/List;", "")]
		public unsafe static global::System.Collections.Generic.IList<string> MapValueToLabels (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer tensorBuffer, global::System.Collections.Generic.IList<string> labels, int offset)
		{
			IntPtr native_labels = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (labels);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null tensor buffer is passed as a null Java reference instead of being
				// dereferenced.
				__args [0] = new JniArgumentValue ((tensorBuffer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tensorBuffer).Handle);
				__args [1] = new JniArgumentValue (native_labels);
				__args [2] = new JniArgumentValue (offset);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("mapValueToLabels.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Ljava/util/List;I)Ljava/util/List;", __args);
				// TransferLocalRef gives the returned list reference to the managed wrapper, so it
				// is not deleted in the finally block.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_labels);
				// KeepAlive keeps the managed wrappers, and with them their Java references, from
				// being collected while the native call still uses their handles.
				global::System.GC.KeepAlive (tensorBuffer);
				global::System.GC.KeepAlive (labels);
			}
		}
	}
}
