/*
 * Exposes a Java tensor buffer class to managed code through JNI. Each Java method gets a managed
 * member that calls into Java through the shared _members table. It also gets a lazily created
 * delegate and a static n_ callback, which Java uses to reach a managed override, so a managed
 * subclass can implement the abstract members while Java calls them. Arrays cross the boundary as
 * Java copies that are written back to the managed array after each call and then freed.
 * GC.KeepAlive holds arguments alive until each Java call returns. Static factories return buffers
 * that are created on the Java side and wrapped here.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Org.Tensorflow.Lite.Support.Tensorbuffer {

	/// <summary>
	/// Register binds this type to the named Java class. DoNotGenerateAcw tells the build not to
	/// emit a Java wrapper class for it, so it maps straight onto the existing Java class.
	/// </summary>
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/tensorbuffer/TensorBuffer", DoNotGenerateAcw=true)]
	public abstract class TensorBuffer : global::Java.Lang.Object {

		/// <summary>
		/// Cached callback delegate for getBuffer. It stays null until GetGetBufferHandler first
		/// runs, and later requests reuse it. Every other cb_ field below follows the same pattern
		/// for its own method.
		/// </summary>
		private static Delegate cb_getBuffer;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Buffer names this method, so the runtime finds it by name when
		/// it wires managed overrides into Java. The null check means the delegate is built on
		/// first use, not at type load.
		/// </summary>
		private static Delegate GetGetBufferHandler ()
		{
			if (cb_getBuffer == null)
				cb_getBuffer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBuffer);
			return cb_getBuffer;
		}

		/// <summary>
		/// Java calls this for getBuffer. It resolves the managed peer for native__this with
		/// DoNotTransfer, because the Java caller still owns that reference. It then reads Buffer
		/// and hands Java a new local reference to the result.
		/// </summary>
		private static IntPtr n_GetBuffer (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Buffer);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls getBuffer through the virtual path, so a Java subclass override is honoured.
		/// TransferLocalRef makes the returned wrapper responsible for releasing the local
		/// reference that the call produced.
		/// </summary>
		public virtual unsafe global::Java.Nio.ByteBuffer? Buffer {
			[Register ("getBuffer", "()Ljava/nio/ByteBuffer;", "GetGetBufferHandler")]
			get {
				// Lookup key into _members: the method name, a dot, then the JNI signature.
				// "getBuffer.()Ljava/nio/ByteBuffer;" means no arguments, returning
				// java.nio.ByteBuffer. It must match the Java method exactly, or the method cannot
				// be found.
				const string __id = "getBuffer.()Ljava/nio/ByteBuffer;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same lazy delegate pattern, here for the abstract DataType getter.
		/// </summary>
		private static Delegate cb_getDataType;
#pragma warning disable 0169
		private static Delegate GetGetDataTypeHandler ()
		{
			if (cb_getDataType == null)
				cb_getDataType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDataType);
			return cb_getDataType;
		}

		/// <summary>
		/// The result is an object, so Java receives a fresh local reference to the managed
		/// subclass's DataType, not the wrapper itself.
		/// </summary>
		private static IntPtr n_GetDataType (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.DataType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract, so a managed subclass must supply it. Java reaches that implementation through
		/// n_GetDataType, and there is no managed call into Java for this getter.
		/// </summary>
		public abstract global::Xamarin.TensorFlow.Lite.DataType DataType {
			[Register ("getDataType", "()Lorg/tensorflow/lite/DataType;", "GetGetDataTypeHandler")]
			get;
		}

		private static Delegate cb_getFlatSize;
#pragma warning disable 0169
		private static Delegate GetGetFlatSizeHandler ()
		{
			if (cb_getFlatSize == null)
				cb_getFlatSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFlatSize);
			return cb_getFlatSize;
		}

		/// <summary>
		/// A primitive int goes back to Java by value, so unlike the object callbacks there is no
		/// JNI reference to create.
		/// </summary>
		private static int n_GetFlatSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FlatSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks Java's getFlatSize for the value. The int comes back directly, so nothing has to be
		/// released afterwards.
		/// </summary>
		public virtual unsafe int FlatSize {
			[Register ("getFlatSize", "()I", "GetGetFlatSizeHandler")]
			get {
				const string __id = "getFlatSize.()I";

				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate cache for isDynamic. A Java boolean maps to bool with no reference handling.
		/// </summary>
		private static Delegate cb_isDynamic;
#pragma warning disable 0169
		private static Delegate GetIsDynamicHandler ()
		{
			if (cb_isDynamic == null)
				cb_isDynamic = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDynamic);
			return cb_isDynamic;
		}

		private static bool n_IsDynamic (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsDynamic;
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual dispatch into Java, so the answer comes from the actual Java object's class.
		/// </summary>
		public virtual unsafe bool IsDynamic {
			[Register ("isDynamic", "()Z", "GetIsDynamicHandler")]
			get {
				const string __id = "isDynamic.()Z";

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Binds the protected Java field named shape, of type int array ("shape.[I"). It reads and
		/// writes the field directly rather than calling getShape, so no override of getShape is
		/// involved.
		/// </summary>
		[Register ("shape")]
		protected IList<int> Shape {
			// Reads the field's object reference and wraps it as IList<int>. TransferLocalRef
			// gives the wrapper ownership of the local reference that GetObjectValue returned.
			get { return JavaArray<int>.FromJniHandle (_members.InstanceFields.GetObjectValue ("shape.[I", this).Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// The new Java array exists here only as a local reference. Once SetValue stores
				// it in the field, the field keeps the array reachable, and the finally can delete
				// the local reference even if SetValue throws.
				IntPtr native_value = JavaArray<int>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("shape.[I", this, new JniObjectReference (native_value, JniObjectReferenceType.Invalid));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the abstract getTypeSize getter.
		/// </summary>
		private static Delegate cb_getTypeSize;
#pragma warning disable 0169
		private static Delegate GetGetTypeSizeHandler ()
		{
			if (cb_getTypeSize == null)
				cb_getTypeSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTypeSize);
			return cb_getTypeSize;
		}

		private static int n_GetTypeSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.TypeSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract int getter that a managed subclass supplies. Java reaches it through
		/// n_GetTypeSize.
		/// </summary>
		public abstract int TypeSize {
			[Register ("getTypeSize", "()I", "GetGetTypeSizeHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/constructor[@name='TensorBuffer' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		protected unsafe TensorBuffer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this peer, construction is finished. Returning
			// here stops a second Java object from being created for it.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			

			// Passes the runtime type rather than TensorBuffer, so a managed subclass is created
			// as its own registered Java type. Null means the constructor takes no arguments.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Binds the new Java object to this peer before FinishCreateInstance runs the Java
			// constructor. Any callbacks made during Java construction can then resolve this
			// managed object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		[Register (".ctor", "([I)V", "")]
		protected unsafe TensorBuffer (int[] shape) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the parameterless constructor.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "([I)V";
			// Java receives a new array holding the contents of shape, not the managed array
			// itself.
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				// The argument block lives on the stack, so it is valid only for the Start and
				// Finish calls that use it in this method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_shape);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Runs even if construction throws. For a non-null shape, whatever the Java
				// constructor left in the array is copied back into the caller's shape, and then
				// the local reference is freed.
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				GC.KeepAlive (shape);
			}
		}

		/// <summary>
		/// Delegate cache for the abstract getFloatArray.
		/// </summary>
		private static Delegate cb_getFloatArray;
#pragma warning disable 0169
		private static Delegate GetGetFloatArrayHandler ()
		{
			if (cb_getFloatArray == null)
				cb_getFloatArray = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFloatArray);
			return cb_getFloatArray;
		}

		private static IntPtr n_GetFloatArray (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed float[] result is converted into a new Java array, which is returned as
			// the value Java receives.
			return JNIEnv.NewArray (__this.GetFloatArray ());
		}
#pragma warning restore 0169

		[Register ("getFloatArray", "()[F", "GetGetFloatArrayHandler")]
		public abstract float[] GetFloatArray ();

		private static Delegate cb_getFloatValue_I;
#pragma warning disable 0169
		private static Delegate GetGetFloatValue_IHandler ()
		{
			if (cb_getFloatValue_I == null)
				cb_getFloatValue_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_F) n_GetFloatValue_I);
			return cb_getFloatValue_I;
		}

		/// <summary>
		/// p0 is passed straight to the managed GetFloatValue, and the float comes back by value.
		/// </summary>
		private static float n_GetFloatValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetFloatValue (p0);
		}
#pragma warning restore 0169

		[Register ("getFloatValue", "(I)F", "GetGetFloatValue_IHandler")]
		public abstract float GetFloatValue (int p0);

		private static Delegate cb_getIntArray;
#pragma warning disable 0169
		private static Delegate GetGetIntArrayHandler ()
		{
			if (cb_getIntArray == null)
				cb_getIntArray = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIntArray);
			return cb_getIntArray;
		}

		/// <summary>
		/// Like n_GetFloatArray, but for the int[] that the managed GetIntArray returns.
		/// </summary>
		private static IntPtr n_GetIntArray (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetIntArray ());
		}
#pragma warning restore 0169

		[Register ("getIntArray", "()[I", "GetGetIntArrayHandler")]
		public abstract int[] GetIntArray ();

		private static Delegate cb_getIntValue_I;
#pragma warning disable 0169
		private static Delegate GetGetIntValue_IHandler ()
		{
			if (cb_getIntValue_I == null)
				cb_getIntValue_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_GetIntValue_I);
			return cb_getIntValue_I;
		}

		/// <summary>
		/// Forwards the int argument to GetIntValue and returns its int result directly.
		/// </summary>
		private static int n_GetIntValue_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetIntValue (p0);
		}
#pragma warning restore 0169

		[Register ("getIntValue", "(I)I", "GetGetIntValue_IHandler")]
		public abstract int GetIntValue (int p0);

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='createDynamic' and count(parameter)=1 and parameter[1][@type='org.tensorflow.lite.DataType']]"
		[Register ("createDynamic", "(Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer CreateDynamic (global::Xamarin.TensorFlow.Lite.DataType dataType)
		{
            // Invokes the static Java factory. A null dataType is sent as a null Java reference
            // (IntPtr.Zero).
            try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (((object) dataType) == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createDynamic.(Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", __args);
				// The factory's local reference is handed over with TransferLocalRef, so the
				// returned wrapper owns it.
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps dataType reachable until Java has finished with its handle.
				GC.KeepAlive (dataType);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='createFixedSize' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='org.tensorflow.lite.DataType']]"
		[Register ("createFixedSize", "([ILorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer CreateFixedSize (int[] shape, global::Xamarin.TensorFlow.Lite.DataType dataType)
		{
            // shape reaches Java as a new array and is copied back afterwards, as in the
            // constructor. The arguments follow the signature order: int array first, then
            // DataType.
            IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_shape);
				__args [1] = new JniArgumentValue (((object) dataType) == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createFixedSize.([ILorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
                if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				// Both arguments are kept alive until the finally, so neither handle can be
				// collected while Java still uses it.
				GC.KeepAlive (shape);
				GC.KeepAlive (dataType);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='createFrom' and count(parameter)=2 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer'] and parameter[2][@type='org.tensorflow.lite.DataType']]"
		[Register ("createFrom", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer CreateFrom (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer, global::Xamarin.TensorFlow.Lite.DataType dataType)
		{
            // Both arguments are passed by handle, with null becoming a Java null. The Java
            // factory therefore sees the same Java objects, and nothing is copied back.
            try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (((object) buffer) == null ? IntPtr.Zero : ((global::Java.Lang.Object) buffer).Handle);
				__args [1] = new JniArgumentValue (((object) dataType) == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createFrom.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (buffer);
				GC.KeepAlive (dataType);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='computeFlatSize' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("computeFlatSize", "([I)I", "")]
		protected static unsafe int ComputeFlatSize (int[] shape)
		{
            // Protected static helper that lets subclasses get the size Java computes for a shape.
            // shape is sent as a copy and written back after the call, even though only the int
            // result is returned.
            IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_shape);
				var __rm = _members.StaticMethods.InvokeInt32Method ("computeFlatSize.([I)I", __args);
				return __rm;
			} finally {
                if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				GC.KeepAlive (shape);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='getShape' and count(parameter)=0]"
		private static Delegate cb_getShape;
#pragma warning disable 0169
		private static Delegate GetGetShapeHandler ()
		{
			if (cb_getShape == null)
				cb_getShape = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetShape);
			return cb_getShape;
		}

		/// <summary>
		/// Builds a new Java array from the managed GetShape result. This is used when a managed
		/// override of GetShape is called from Java.
		/// </summary>
		private static IntPtr n_GetShape (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetShape ());
		}
#pragma warning restore 0169

		[Register ("getShape", "()[I", "GetGetShapeHandler")]
		public virtual unsafe int[] GetShape ()
		{
			// "getShape.()[I" reads as: method getShape, empty argument list, returning an int
			// array ([I).
			const string __id = "getShape.()[I";

			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray turns the returned Java int array into a managed int[]. TransferLocalRef
			// releases the local reference as part of that conversion.
			return (int[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (int));
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='loadArray' and count(parameter)=1 and parameter[1][@type='float[]']]"
		private static Delegate cb_loadArray_arrayF;
#pragma warning disable 0169
		private static Delegate GetLoadArray_arrayFHandler ()
		{
			if (cb_loadArray_arrayF == null)
				cb_loadArray_arrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LoadArray_arrayF);
			return cb_loadArray_arrayF;
		}

		/// <summary>
		/// Java passes its own array, so GetArray uses DoNotTransfer and the caller keeps
		/// ownership. After the managed LoadArray runs, any changes to src are copied back into the
		/// Java array. A null array skips that step.
		/// </summary>
		private static void n_LoadArray_arrayF (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float[] src = (float[]) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.LoadArray (src);
			if (src != null)
				JNIEnv.CopyArray (src, native_src);
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual call into Java, so the Java implementation's loadArray runs unless a managed
		/// subclass overrides this method.
		/// </summary>
		[Register ("loadArray", "([F)V", "GetLoadArray_arrayFHandler")]
		public virtual unsafe void LoadArray (float[] src)
		{
            IntPtr native_src = JNIEnv.NewArray (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_src);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loadArray.([F)V", this, __args);
			} finally {
                // The copy-back makes any change Java makes to the array visible in src. It also
                // frees the local reference in the same step, so this runs only for a non-null
                // src.
                if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				GC.KeepAlive (src);
			}
		}

		private static Delegate cb_loadArray_arrayFarrayI;
#pragma warning disable 0169
		private static Delegate GetLoadArray_arrayFarrayIHandler ()
		{
			if (cb_loadArray_arrayFarrayI == null)
				cb_loadArray_arrayFarrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadArray_arrayFarrayI);
			return cb_loadArray_arrayFarrayI;
		}

		/// <summary>
		/// Two-array callback. Each array is converted and copied back on its own, so a null p1
		/// does not stop p0 from being written back, and the reverse.
		/// </summary>
		private static void n_LoadArray_arrayFarrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float[] p0 = (float[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (float));
			int[] p1 = (int[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.LoadArray (p0, p1);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract two-argument load. Only a managed subclass implements it, and Java reaches that
		/// implementation through n_LoadArray_arrayFarrayI.
		/// </summary>
		[Register ("loadArray", "([F[I)V", "GetLoadArray_arrayFarrayIHandler")]
		public abstract void LoadArray (float[] p0, int[] p1);

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='loadArray' and count(parameter)=1 and parameter[1][@type='int[]']]"
		private static Delegate cb_loadArray_arrayI;
#pragma warning disable 0169
		private static Delegate GetLoadArray_arrayIHandler ()
		{
			if (cb_loadArray_arrayI == null)
				cb_loadArray_arrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LoadArray_arrayI);
			return cb_loadArray_arrayI;
		}

		private static void n_LoadArray_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same flow as the float overload, converting to int[] instead.
			int[] src = (int[]) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.LoadArray (src);
			if (src != null)
				JNIEnv.CopyArray (src, native_src);
		}
#pragma warning restore 0169

		[Register ("loadArray", "([I)V", "GetLoadArray_arrayIHandler")]
		public virtual unsafe void LoadArray (int[] src)
		{
            // int counterpart of LoadArray(float[]), with the same order of copy-back, deletion
            // and KeepAlive.
            IntPtr native_src = JNIEnv.NewArray (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_src);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loadArray.([I)V", this, __args);
			} finally {
                if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				GC.KeepAlive (src);
			}
		}

		private static Delegate cb_loadArray_arrayIarrayI;
#pragma warning disable 0169
		private static Delegate GetLoadArray_arrayIarrayIHandler ()
		{
			if (cb_loadArray_arrayIarrayI == null)
				cb_loadArray_arrayIarrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadArray_arrayIarrayI);
			return cb_loadArray_arrayIarrayI;
		}

		private static void n_LoadArray_arrayIarrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both arguments are int arrays. Each is converted and written back separately, as in
			// the float variant.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int[] p1 = (int[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.LoadArray (p0, p1);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		[Register ("loadArray", "([I[I)V", "GetLoadArray_arrayIarrayIHandler")]
		public abstract void LoadArray (int[] p0, int[] p1);

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='loadBuffer' and count(parameter)=1 and parameter[1][@type='java.nio.ByteBuffer']]"
		private static Delegate cb_loadBuffer_Ljava_nio_ByteBuffer_;
#pragma warning disable 0169
		private static Delegate GetLoadBuffer_Ljava_nio_ByteBuffer_Handler ()
		{
			if (cb_loadBuffer_Ljava_nio_ByteBuffer_ == null)
				cb_loadBuffer_Ljava_nio_ByteBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LoadBuffer_Ljava_nio_ByteBuffer_);
			return cb_loadBuffer_Ljava_nio_ByteBuffer_;
		}

		/// <summary>
		/// The ByteBuffer reference stays owned by the Java caller (DoNotTransfer). The managed
		/// wrapper only borrows it while LoadBuffer runs.
		/// </summary>
		private static void n_LoadBuffer_Ljava_nio_ByteBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Nio.ByteBuffer? buffer = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer)!;
			__this.LoadBuffer (buffer);
		}
#pragma warning restore 0169

		[Register ("loadBuffer", "(Ljava/nio/ByteBuffer;)V", "GetLoadBuffer_Ljava_nio_ByteBuffer_Handler")]
		public virtual unsafe void LoadBuffer (global::Java.Nio.ByteBuffer? buffer)
		{
            try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A ByteBuffer is passed by reference, so Java works on the same buffer object.
				// Unlike the array overloads, there is no copy-back step.
				__args [0] = new JniArgumentValue (((object) buffer) == null ? IntPtr.Zero : ((global::Java.Lang.Object) buffer).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loadBuffer.(Ljava/nio/ByteBuffer;)V", this, __args);
			} finally {
				GC.KeepAlive (buffer);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='loadBuffer' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='int[]']]"
		private static Delegate cb_loadBuffer_Ljava_nio_ByteBuffer_arrayI;
#pragma warning disable 0169
		private static Delegate GetLoadBuffer_Ljava_nio_ByteBuffer_arrayIHandler ()
		{
			if (cb_loadBuffer_Ljava_nio_ByteBuffer_arrayI == null)
				cb_loadBuffer_Ljava_nio_ByteBuffer_arrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_LoadBuffer_Ljava_nio_ByteBuffer_arrayI);
			return cb_loadBuffer_Ljava_nio_ByteBuffer_arrayI;
		}

		private static void n_LoadBuffer_Ljava_nio_ByteBuffer_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer, IntPtr native_shape)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Nio.ByteBuffer? buffer = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer)!;
			// Only shape is converted to a managed array and written back afterwards. The buffer
			// is shared by reference.
			int[] shape = (int[]) JNIEnv.GetArray (native_shape, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.LoadBuffer (buffer, shape);
			if (shape != null)
				JNIEnv.CopyArray (shape, native_shape);
		}
#pragma warning restore 0169

		[Register ("loadBuffer", "(Ljava/nio/ByteBuffer;[I)V", "GetLoadBuffer_Ljava_nio_ByteBuffer_arrayIHandler")]
		public virtual unsafe void LoadBuffer (global::Java.Nio.ByteBuffer? buffer, int[] shape)
		{
            // Mixes both patterns: the buffer goes by handle, and shape goes as a copied array
            // that is written back. Both are kept alive until the call ends.
            IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (((object) buffer) == null ? IntPtr.Zero : ((global::Java.Lang.Object) buffer).Handle);
				__args [1] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loadBuffer.(Ljava/nio/ByteBuffer;[I)V", this, __args);
			} finally {
                if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				GC.KeepAlive (buffer);
				GC.KeepAlive (shape);
			}
		}

		// Metadata.xml XPath method reference: path="/android/package[@name='org.tensorflow.lite.support.tensorbuffer']/class[@name='TensorBuffer'][@abstract='true']/method[@name='resize' and count(parameter)=1 and parameter[1][@type='int[]']]"
		private static Delegate cb_resize_arrayI;
#pragma warning disable 0169
		private static Delegate GetResize_arrayIHandler ()
		{
			if (cb_resize_arrayI == null)
				cb_resize_arrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Resize_arrayI);
			return cb_resize_arrayI;
		}

		/// <summary>
		/// Callback for a managed Resize override. shape is copied back into the Java array after
		/// the override returns.
		/// </summary>
		private static void n_Resize_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_shape)
		{
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int[] shape = (int[]) JNIEnv.GetArray (native_shape, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Resize (shape);
			if (shape != null)
				JNIEnv.CopyArray (shape, native_shape);
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected, so only subclasses call it. It sends shape to Java's resize and copies the
		/// array back afterwards.
		/// </summary>
		[Register ("resize", "([I)V", "GetResize_arrayIHandler")]
		protected virtual unsafe void Resize (int[] shape)
		{
            IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("resize.([I)V", this, __args);
			} finally {
                if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				GC.KeepAlive (shape);
			}
		}

		/// <summary>
		/// One table shared by every call in this class. Each instance method, static method and
		/// field access above looks up its Java member here by its "name.signature" key.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/tensorbuffer/TensorBuffer", typeof (TensorBuffer));
		/// <summary>
		/// Raw handle of the Java class reference held by _members. The new modifier hides the base
		/// member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, without running any Java constructor. transfer
		/// decides whether this peer takes over javaReference or only borrows it.
		/// </summary>
		protected TensorBuffer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
