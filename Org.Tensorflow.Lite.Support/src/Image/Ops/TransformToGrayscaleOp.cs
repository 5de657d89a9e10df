/*
 * Exposes a Java operator that turns images to grayscale, giving managed code the same apply,
 * output-size and inverse-transform calls as the other image operators. Each public method sends
 * its arguments to the Java method of the same name through the shared _members table and wraps
 * the Java result. The static n_ methods handle calls in the other direction, letting Java reach
 * managed overrides of these virtual methods. The parameterless constructor creates the Java
 * object before any other method is used.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image.Ops {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='TransformToGrayscaleOp']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/ops/TransformToGrayscaleOp", DoNotGenerateAcw=true)]
	public class TransformToGrayscaleOp : global::Java.Lang.Object, global::Org.Tensorflow.Lite.Support.Image.IImageOperator, global::Org.Tensorflow.Lite.Support.Common.IOperator {
		/// <summary>
		/// Raw JNI handle of the Java TransformToGrayscaleOp class, taken from the shared member
		/// table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Java member lookup table shared by all instances; every call below finds its target here
		/// by name and JNI signature.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ops/TransformToGrayscaleOp", typeof (TransformToGrayscaleOp));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass { get { return _members.JniPeerType.PeerReference.Handle; } }

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType { get { return _members.ManagedPeerType; } }

		/// <summary>
		/// Wraps an existing Java TransformToGrayscaleOp; transfer states whether this wrapper now
		/// owns javaReference.
		/// </summary>
		protected TransformToGrayscaleOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='TransformToGrayscaleOp']/constructor[@name='TransformToGrayscaleOp' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TransformToGrayscaleOp () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns at once if a Java peer is already attached, so no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// Creates the Java object for the runtime type, so a subclass gets its own
				// registered Java type; the constructor takes no arguments, so null is passed.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Must follow SetHandle, because it completes construction on this wrapper's
				// handle.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		public global::Java.Lang.Object Apply (global::Java.Lang.Object p0)
		{
			// A null input reaches Java as a null reference. Any other input is cast by its Java
			// type, so a wrapper of a Java TensorImage is passed through whatever its managed type.
			return Apply (global::Java.Interop.JavaObjectExtensions.JavaCast<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (p0));
		}

		/// <summary>
		/// Cached delegate through which Java reaches n_Apply; it is built on first request.
		/// </summary>
		static Delegate cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
#pragma warning disable 0169
		static Delegate GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler ()
		{
			if (cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ == null)
				cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_);
			return cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
		}

		/// <summary>
		/// Entry point for Java calls to apply; wraps both handles without taking ownership, since
		/// the Java caller still owns them.
		/// </summary>
		static IntPtr n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.TransformToGrayscaleOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var image = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.TensorImage> (native_image, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.Apply (image);
			// Returns the managed result to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("apply", "(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", "GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler")]
		public virtual unsafe global::Org.Tensorflow.Lite.Support.Image.TensorImage Apply (global::Org.Tensorflow.Lite.Support.Image.TensorImage image)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null image becomes a null Java reference.
				__args [0] = new JniArgumentValue (image == null ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("apply.(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the image wrapper alive until Java returns, so its handle stays valid
				// during the call.
				GC.KeepAlive (image);
			}
		}

		static Delegate cb_getOutputImageHeight_II;
#pragma warning disable 0169
		static Delegate GetGetOutputImageHeight_IIHandler ()
		{
			if (cb_getOutputImageHeight_II == null)
				cb_getOutputImageHeight_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_GetOutputImageHeight_II);
			return cb_getOutputImageHeight_II;
		}

		/// <summary>
		/// Called from Java; passes the height and width unchanged to the managed virtual method.
		/// </summary>
		static int n_GetOutputImageHeight_II (IntPtr jnienv, IntPtr native__this, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.TransformToGrayscaleOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.GetOutputImageHeight (inputImageHeight, inputImageWidth);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("getOutputImageHeight", "(II)I", "GetGetOutputImageHeight_IIHandler")]
		public virtual unsafe int GetOutputImageHeight (int inputImageHeight, int inputImageWidth)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (inputImageHeight);
			__args [1] = new JniArgumentValue (inputImageWidth);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("getOutputImageHeight.(II)I", this, __args);
		}

		static Delegate cb_getOutputImageWidth_II;
#pragma warning disable 0169
		static Delegate GetGetOutputImageWidth_IIHandler ()
		{
			if (cb_getOutputImageWidth_II == null)
				cb_getOutputImageWidth_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_GetOutputImageWidth_II);
			return cb_getOutputImageWidth_II;
		}

		static int n_GetOutputImageWidth_II (IntPtr jnienv, IntPtr native__this, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.TransformToGrayscaleOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.GetOutputImageWidth (inputImageHeight, inputImageWidth);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same as GetOutputImageHeight, except it calls the Java width method.
		/// </summary>
		[global::Android.Runtime.Register ("getOutputImageWidth", "(II)I", "GetGetOutputImageWidth_IIHandler")]
		public virtual unsafe int GetOutputImageWidth (int inputImageHeight, int inputImageWidth)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (inputImageHeight);
			__args [1] = new JniArgumentValue (inputImageWidth);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("getOutputImageWidth.(II)I", this, __args);
		}

		static Delegate cb_inverseTransform_Landroid_graphics_PointF_II;
#pragma warning disable 0169
		static Delegate GetInverseTransform_Landroid_graphics_PointF_IIHandler ()
		{
			if (cb_inverseTransform_Landroid_graphics_PointF_II == null)
				cb_inverseTransform_Landroid_graphics_PointF_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_L) n_InverseTransform_Landroid_graphics_PointF_II);
			return cb_inverseTransform_Landroid_graphics_PointF_II;
		}

		/// <summary>
		/// Called from Java; wraps the point without ownership and returns the managed result as a
		/// new local reference.
		/// </summary>
		static IntPtr n_InverseTransform_Landroid_graphics_PointF_II (IntPtr jnienv, IntPtr native__this, IntPtr native_point, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.TransformToGrayscaleOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var point = global::Java.Lang.Object.GetObject<Android.Graphics.PointF> (native_point, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.InverseTransform (point, inputImageHeight, inputImageWidth);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks Java to map a point back through this operator for an input of the given size; a
		/// null point is passed as a null reference.
		/// </summary>
		[global::Android.Runtime.Register ("inverseTransform", "(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", "GetInverseTransform_Landroid_graphics_PointF_IIHandler")]
		public virtual unsafe global::Android.Graphics.PointF InverseTransform (global::Android.Graphics.PointF point, int inputImageHeight, int inputImageWidth)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (inputImageHeight);
				__args [2] = new JniArgumentValue (inputImageWidth);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("inverseTransform.(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the point wrapper alive until the Java call has finished.
				GC.KeepAlive (point);
			}
		}

	}
}
