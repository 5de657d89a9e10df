/*
 * Mirrors the Java ColorSpaceType enum in C#. Static properties fetch each constant from its Java
 * static field, and ValueOf and Values do name lookup and enumeration through Java. The managed
 * type is abstract, so ColorSpaceTypeInvoker is the concrete class that can wrap objects of this
 * Java class. Value and IsValidNormalizedShape work in both directions: a C# call invokes the Java
 * virtual method, and the registered connector delegates let Java reach managed code through
 * n_GetValue and n_IsValidNormalizedShape_arrayI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image
{

	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ColorSpaceType']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/ColorSpaceType", DoNotGenerateAcw=true)]
	public abstract class ColorSpaceType : global::Java.Lang.Enum {

		/// <summary>
		/// Each read fetches the Java static field GRAYSCALE and wraps it, taking over the local
		/// reference.
		/// </summary>
		[Register ("GRAYSCALE")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Grayscale {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("GRAYSCALE.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same field-fetch pattern, for the constant NV12.
		/// </summary>
		[Register ("NV12")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Nv12 {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("NV12.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("NV21")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Nv21 {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("NV21.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("RGB")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Rgb {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("RGB.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same pattern; the managed name Yuv420888 maps to the Java field YUV_420_888, which is
		/// the name that must match.
		/// </summary>
		[Register ("YUV_420_888")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Yuv420888 {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("YUV_420_888.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("YV12")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Yv12 {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("YV12.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("YV21")]
		public static global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType Yv21 {
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.StaticFields.GetObjectValue ("YV21.Lorg/tensorflow/lite/support/image/ColorSpaceType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Member cache for the Java ColorSpaceType class. The instance calls Value and
		/// IsValidNormalizedShape also go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ColorSpaceType", typeof (ColorSpaceType));

		/// <summary>
		/// JNI class handle, declared with new to hide the inherited member.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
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
		/// Protected because the class is abstract. ColorSpaceTypeInvoker reaches it through its
		/// own constructor.
		/// </summary>
		protected ColorSpaceType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Connector delegate for getValue, created once on first request and then reused.
		/// </summary>
		static Delegate cb_getValue;
#pragma warning disable 0169
		/// <summary>
		/// Named by the third argument of the Register attribute on Value. It supplies the delegate
		/// bound as the native implementation of getValue.
		/// </summary>
		static Delegate GetGetValueHandler ()
		{
			if (cb_getValue == null)
				cb_getValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetValue);
			return cb_getValue;
		}

		/// <summary>
		/// Called from Java. It looks up the managed wrapper for the Java this with DoNotTransfer,
		/// because that reference belongs to the Java caller, then reads Value so any managed
		/// override answers.
		/// </summary>
		static int n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Value;
		}
#pragma warning restore 0169

		/// <summary>
		/// InvokeVirtualInt32Method passes this, so the call dispatches on the object's actual
		/// type, and the Threshold members settle the dispatch.
		/// </summary>
		public virtual unsafe int Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ColorSpaceType']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()I", "GetGetValueHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getValue.()I", this, null);
			}
		}

		/// <summary>
		/// Connector delegate for isValidNormalizedShape, cached the same way as cb_getValue.
		/// </summary>
		static Delegate cb_isValidNormalizedShape_arrayI;
#pragma warning disable 0169
		static Delegate GetIsValidNormalizedShape_arrayIHandler ()
		{
			if (cb_isValidNormalizedShape_arrayI == null)
				cb_isValidNormalizedShape_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsValidNormalizedShape_arrayI);
			return cb_isValidNormalizedShape_arrayI;
		}

		/// <summary>
		/// Called from Java. It converts the Java int[] to a managed array without owning it, calls
		/// the managed method, then copies the array back so edits reach the Java caller. The copy
		/// is skipped when shape is null.
		/// </summary>
		static bool n_IsValidNormalizedShape_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_shape)
		{
			global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] shape = (int[]) JNIEnv.GetArray (native_shape, JniHandleOwnership.DoNotTransfer, typeof (int));
			bool __ret = __this.IsValidNormalizedShape (shape);
			if (shape != null)
				JNIEnv.CopyArray (shape, native_shape);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ColorSpaceType']/method[@name='isValidNormalizedShape' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("isValidNormalizedShape", "([I)Z", "GetIsValidNormalizedShape_arrayIHandler")]
		protected virtual unsafe bool IsValidNormalizedShape (int[] shape)
		{
			// Copies shape into a new Java int[] for the call. The finally block copies it back
			// and frees it, the same in/out handling as BoundingBoxUtil.Convert.
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_shape);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isValidNormalizedShape.([I)Z", this, __args);
			} finally {
				// Copies back any writes the Java method made, then frees the local reference.
				// This runs even if the call throws, and is skipped when shape is null.
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				// Keeps shape reachable until the Java call has returned.
				GC.KeepAlive (shape);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ColorSpaceType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/ColorSpaceType;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType ValueOf (string name)
		{
			// Converts name to a Java string and calls valueOf; the name must equal a Java
			// constant such as "NV21". The local string reference is freed in finally.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/ColorSpaceType;", __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='ColorSpaceType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lorg/tensorflow/lite/support/image/ColorSpaceType;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType[] Values ()
		{
			// Enumerates the Java constants through values() and returns them as managed wrappers,
			// taking over the array's local reference.
			return (global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lorg/tensorflow/lite/support/image/ColorSpaceType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType));
		}

	}

	/// <summary>
	/// Registered under the same Java class name as ColorSpaceType, so it can wrap objects of that
	/// class when the abstract managed type cannot be instantiated.
	/// </summary>
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/ColorSpaceType", DoNotGenerateAcw=true)]
	internal class ColorSpaceTypeInvoker : ColorSpaceType {

		/// <summary>
		/// A separate cache keyed to ColorSpaceTypeInvoker, so ThresholdType reports the invoker
		/// and the runtime treats it as the exact type, not as a managed subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ColorSpaceType", typeof (ColorSpaceTypeInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Public wrapping constructor that forwards the handle and ownership to the protected
		/// ColorSpaceType constructor.
		/// </summary>
		public ColorSpaceTypeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}
	}
}
