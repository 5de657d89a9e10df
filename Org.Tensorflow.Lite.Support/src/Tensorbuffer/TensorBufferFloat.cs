/*
 * Wraps a Java TensorBufferFloat object so managed code can call it through JNI. Each member
 * forwards to the Java method named in its Register attribute. It builds a "name.signature" key,
 * has the shared _members table resolve that method on the Java class, packs any arguments into a
 * stack-allocated JniArgumentValue block, and turns the Java result back into a managed value. No
 * buffer data is held on the managed side: every read asks the Java object again, and array
 * results come back as managed copies. Instances come only from the internal constructor, which
 * wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Tensorbuffer
{
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/tensorbuffer/TensorBufferFloat", DoNotGenerateAcw=true)]
	public sealed class TensorBufferFloat : global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer {
		/// <summary>
		/// Raw JNI handle of the Java class, read from the same peer table the methods below use;
		/// "new" hides the base class's class_ref so code on this type gets the subclass's class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One table per type, keyed by the Java class name, through which every call in this class
		/// resolves its method; the string must name the same class as the Register attribute
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/tensorbuffer/TensorBufferFloat", typeof (TensorBufferFloat));
		
		/// <summary>
		/// Exposes this type's table through the virtual property, so code that reads
		/// JniPeerMembers from an instance gets the TensorBufferFloat lookups rather than the base
		/// class's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the interop base class the Java class handle and
		/// the managed type this binding stands for, both taken from the same table.
		/// </summary>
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
		/// The handle and its ownership flag go straight to the base constructor, which decides
		/// from the flag whether the wrapper takes over the reference.
		/// </summary>
		internal TensorBufferFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		//
		// TensorBuffer API start
		//

		public override unsafe global::Xamarin.TensorFlow.Lite.DataType DataType {
			[Register ("getDataType", "()Lorg/tensorflow/lite/DataType;", "")]
			get {
				// The key joins the Java method name and its JNI signature with a dot; the L...;
				// return part means an object reference comes back.
				const string __id = "getDataType.()Lorg/tensorflow/lite/DataType;";
		
					// The call returns a local reference; GetObject wraps it, and TransferLocalRef
					// makes the wrapper take over and release that reference so it does not pile
					// up.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.TensorFlow.Lite.DataType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				
			}
		}

		public override unsafe int TypeSize {
			[Register ("getTypeSize", "()I", "")]
			get {
				const string __id = "getTypeSize.()I";
		
					// An int comes back as a plain value, so there is no reference to wrap or
					// release.
					return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				
			}
		}

		[Register ("getFloatArray", "()[F", "")]
		public override unsafe float[] GetFloatArray ()
		{
			const string __id = "getFloatArray.()[F";
		
				// GetArray copies the Java float[] into a new managed array and drops the local
				// reference, so writing into the result does not change the buffer.
				return (float[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(float));
			
		}

		[Register ("getFloatValue", "(I)F", "")]
		public override unsafe float GetFloatValue (int absIndex)
		{
			const string __id = "getFloatValue.(I)F";
		
				// One stack slot carries the index as a JNI int; range checking is left to the
				// Java method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (absIndex);
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, __args);
			
		}

		[Register ("getIntArray", "()[I", "")]
		public override unsafe int[] GetIntArray ()
		{
			const string __id = "getIntArray.()[I";
		
				// Same copy-out as GetFloatArray, but for the Java int[] result.
				return (int[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(int));
			
		}

		[Register ("getIntValue", "(I)I", "")]
		public override unsafe int GetIntValue (int absIndex)
		{
			const string __id = "getIntValue.(I)I";
		
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (absIndex);
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
			
		}

		[Register ("loadArray", "([F[I)V", "")]
		public override unsafe void LoadArray (float[] src, int[] shape)
		{
			const string __id = "loadArray.([F[I)V";
			// Both managed arrays are copied into new Java arrays before the call; for example src
			// {1,2,3,4} with shape {2,2} becomes Java arrays of length 4 and 2.
			IntPtr native_src = JNIEnv.NewArray (src);
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Runs even when the Java call throws: each non-null array gets back whatever Java
				// wrote into its copy, then that copy's local reference is deleted; a null array
				// is skipped.
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
			// Keeps both managed arrays reachable until the Java call and the copy-back are done.
			GC.KeepAlive (src);
			GC.KeepAlive (shape);
			}
		}

		[Register ("loadArray", "([I[I)V", "")]
		public override unsafe void LoadArray (int[] src, int[] shape)
		{
			// Same marshalling as the float overload; only the JNI signature ([I[I)V makes Java
			// pick the int version.
			const string __id = "loadArray.([I[I)V";
			IntPtr native_src = JNIEnv.NewArray (src);
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
			GC.KeepAlive (src);
			GC.KeepAlive (shape);
			}
		}

		//
		// TensorBuffer API end
		//
	}
}
