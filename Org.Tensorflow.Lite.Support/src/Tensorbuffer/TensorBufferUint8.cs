/*
 * Binds the Java TensorBufferUint8 class for managed callers with the same JNI forwarding that
 * TensorBufferFloat uses. A per-class peer table keyed by the Java class name resolves each
 * "name.signature" key, arguments travel in a stack-allocated JniArgumentValue block, and results
 * return as managed values or copied arrays. Reads such as GetFloatArray or GetIntValue are
 * answered entirely by the Java object, so any conversion from the stored element type happens
 * there, not in this class. The class is sealed and its constructor internal, so instances come
 * only from wrapping existing Java references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Tensorbuffer
{
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/tensorbuffer/TensorBufferUint8", DoNotGenerateAcw=true)]
	public sealed class TensorBufferUint8 : global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer {
		/// <summary>
		/// JNI class handle for TensorBufferUint8, from the same table as the method lookups; it
		/// hides the base class's class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Keyed to the Uint8 Java class, so lookups here find that class's methods, not those of
		/// TensorBuffer or TensorBufferFloat.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/tensorbuffer/TensorBufferUint8", typeof (TensorBufferUint8));
		
		/// <summary>
		/// Lets instance-level code reach this type's lookup table through the virtual property.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report this binding's Java class and managed type to the interop
		/// base class.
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
		/// Used when wrapping an existing Java reference; the ownership flag decides whether the
		/// wrapper releases the handle.
		/// </summary>
		internal TensorBufferUint8 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		//
		// TensorBuffer API start
		//

		public override unsafe global::Xamarin.TensorFlow.Lite.DataType DataType {
			[Register ("getDataType", "()Lorg/tensorflow/lite/DataType;", "")]
			get {
				const string __id = "getDataType.()Lorg/tensorflow/lite/DataType;";
		
					// The local reference returned here is taken over by the wrapper from
					// GetObject, because of TransferLocalRef.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.TensorFlow.Lite.DataType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				
			}
		}

		public override unsafe int TypeSize {
			[Register ("getTypeSize", "()I", "")]
			get {
				const string __id = "getTypeSize.()I";
		
					// The element size comes straight from the Java object as an int.
					return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				
			}
		}

		[Register ("getFloatArray", "()[F", "")]
		public override unsafe float[] GetFloatArray ()
		{
			const string __id = "getFloatArray.()[F";
		
				// Returns a managed copy of the Java float[]; writes to it do not reach the
				// buffer.
				return (float[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(float));
			
		}

		[Register ("getFloatValue", "(I)F", "")]
		public override unsafe float GetFloatValue (int index)
		{
			const string __id = "getFloatValue.(I)F";
		
				// The index goes in a single stack-allocated JNI int slot; the float result comes
				// from the Java method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (index);
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, __args);
			
		}

		[Register ("getIntArray", "()[I", "")]
		public override unsafe int[] GetIntArray ()
		{
			const string __id = "getIntArray.()[I";
		
				// Copies the Java int[] into a new managed array and frees the local reference.
				return (int[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(int));
			
		}

		[Register ("getIntValue", "(I)I", "")]
		public override unsafe int GetIntValue (int index)
		{
			const string __id = "getIntValue.(I)I";
		
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (index);
				// Returns the Java int result directly, with nothing to release.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
			
		}

		[Register ("loadArray", "([F[I)V", "")]
		public override unsafe void LoadArray (float[] src, int[] shape)
		{
			const string __id = "loadArray.([F[I)V";
			// Copies src and shape into new Java arrays; for example src {3,7} and shape {2} give
			// Java arrays of length 2 and 1.
			IntPtr native_src = JNIEnv.NewArray (src);
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Even when the Java call throws, each non-null array receives Java's changes and
				// its local reference is deleted; null arrays are skipped.
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
			// Prevents the managed arrays from being collected before the Java call and the
			// copy-back end.
			GC.KeepAlive (src);
			GC.KeepAlive (shape);
			}
		}

		[Register ("loadArray", "([I[I)V", "")]
		public override unsafe void LoadArray (int[] src, int[] shape)
		{
			// Same steps as the float overload; the ([I[I)V signature makes Java choose the int
			// version.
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
