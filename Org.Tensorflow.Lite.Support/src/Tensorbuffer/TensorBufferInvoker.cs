/*
 * Gives the runtime a concrete TensorBuffer class it can build around a raw Java TensorBuffer
 * handle, with every member forwarding through JNI. Its peer table is keyed to the base Java
 * class, so each method is looked up there, and Java's virtual dispatch then runs the
 * implementation of whatever class the object really has. Unlike the sealed subclasses, each
 * Register attribute names a handler, and only ThresholdType is overridden, not ThresholdClass.
 * Argument packing, result wrapping and array copying work as in those subclasses.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Tensorbuffer
{
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/tensorbuffer/TensorBuffer", DoNotGenerateAcw=true)]
	internal class TensorBufferInvoker : global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer {
		/// <summary>
		/// Public, unlike the subclasses' internal constructors, so the wrapper can be built from
		/// any handle; the ownership flag tells the base class whether to take over the reference.
		/// </summary>
		public TensorBufferInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}
		/// <summary>
		/// Keyed to TensorBuffer itself: method IDs come from the base Java class, and calling them
		/// on, say, a Java TensorBufferFloat still runs that subclass's code.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/tensorbuffer/TensorBuffer", typeof (TensorBufferInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports TensorBufferInvoker as the managed type for this binding; the class handle is
		/// left to the base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public override unsafe global::Xamarin.TensorFlow.Lite.DataType DataType {
			// The third Register argument names a handler for this member; in the sealed
			// subclasses that argument is empty.
			[Register ("getDataType", "()Lorg/tensorflow/lite/DataType;", "GetGetDataTypeHandler")]
			get {
				const string __id = "getDataType.()Lorg/tensorflow/lite/DataType;";
		
					// Wraps the returned local reference; with TransferLocalRef the wrapper takes
					// over and releases it.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Xamarin.TensorFlow.Lite.DataType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				
			}
		}
		public override unsafe int TypeSize {
			[Register ("getTypeSize", "()I", "GetGetTypeSizeHandler")]
			get {
				const string __id = "getTypeSize.()I";
		
					// Returned as a plain int; there is nothing to release.
					return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				
			}
		}

		[Register ("getFloatArray", "()[F", "GetGetFloatArrayHandler")]
		public override unsafe float[] GetFloatArray ()
		{
			const string __id = "getFloatArray.()[F";
		
				// The Java float[] is copied into a fresh managed array, and the local reference
				// is freed during the copy.
				return (float[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(float));
			
		}

		[Register ("getFloatValue", "(I)F", "GetGetFloatValue_IHandler")]
		public override unsafe float GetFloatValue (int p0)
		{
			const string __id = "getFloatValue.(I)F";
		
				// p0 is passed unchanged as a single JNI int argument; the Java object checks the
				// range.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, __args);
			
		}

		[Register ("getIntArray", "()[I", "GetGetIntArrayHandler")]
		public override unsafe int[] GetIntArray ()
		{
			const string __id = "getIntArray.()[I";
		
				// Same copy-out as GetFloatArray, for the int[] result.
				return (int[]) JNIEnv.GetArray(_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof(int));
			
		}

		[Register ("getIntValue", "(I)I", "GetGetIntValue_IHandler")]
		public override unsafe int GetIntValue (int p0)
		{
			const string __id = "getIntValue.(I)I";
		
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
			
		}

		[Register ("loadArray", "([F[I)V", "GetLoadArray_arrayFarrayIHandler")]
		public override unsafe void LoadArray (float[] p0, int[] p1)
		{
			const string __id = "loadArray.([F[I)V";
			// Each managed array gets a new Java copy; for example p0 {0.5f, 0.25f} and p1 {1, 2}
			// become Java arrays of two elements each.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// The finally block runs even if Java throws, copying any Java-side changes back
				// into each non-null array before deleting its local reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			// Holds both arrays alive until the call and the copy-back have finished.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			}
		}

		[Register ("loadArray", "([I[I)V", "GetLoadArray_arrayIarrayIHandler")]
		public override unsafe void LoadArray (int[] p0, int[] p1)
		{
			// Int overload, with the same steps; the ([I[I)V signature picks it on the Java side.
			const string __id = "loadArray.([I[I)V";
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			}
		}
	}

}
