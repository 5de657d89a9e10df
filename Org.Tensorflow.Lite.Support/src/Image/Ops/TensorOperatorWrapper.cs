/*
 * Wraps a Java TensorOperatorWrapper, which is constructed from an ITensorOperator and offered
 * through the IImageOperator and IOperator interfaces. Each public method packs its arguments into
 * a stack array of JNI values, invokes the Java method of the same name through the shared
 * _members and wraps any object returned. Images travel as TensorImage, sizes as plain ints and
 * points as Android PointF. The untyped Apply funnels into the typed Apply. For managed
 * subclasses, Java calls to apply, getOutputImageHeight, getOutputImageWidth and inverseTransform
 * come back through the static n_ methods, whose delegates are built when first requested.
 */
using System;
using Android.Runtime;

namespace Org.Tensorflow.Lite.Support.Image.Ops
{
	[Register ("org/tensorflow/lite/support/image/ops/TensorOperatorWrapper", DoNotGenerateAcw = true)]
	public class TensorOperatorWrapper : Java.Lang.Object, IImageOperator, Org.Tensorflow.Lite.Support.Common.IOperator
	{
		/// <summary>
		/// Every Java constructor and method call below is resolved through this one instance,
		/// keyed by each __id string.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ops/TensorOperatorWrapper", typeof (TensorOperatorWrapper));

		/// <summary>
		/// Each delegate is filled the first time its Get*Handler method is asked for it and is
		/// reused afterwards.
		/// </summary>
		static Delegate cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
		static Delegate cb_getOutputImageHeight_II;
		static Delegate cb_getOutputImageWidth_II;
		static Delegate cb_inverseTransform_Landroid_graphics_PointF_II;

		/// <summary>
		/// IOperator entry point. The argument is cast by its Java type, so a wrapper of a Java
		/// TensorImage is passed through whatever its managed type; null stays null.
		/// </summary>
		public Java.Lang.Object Apply (Java.Lang.Object p0) {
			return Apply (Java.Interop.JavaObjectExtensions.JavaCast<TensorImage> (p0));
		}

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object without creating one; transfer decides whether the JNI
		/// reference passes to this wrapper.
		/// </summary>
		protected TensorOperatorWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Lorg/tensorflow/lite/support/common/TensorOperator;)V", "")]
		public unsafe TensorOperatorWrapper (Org.Tensorflow.Lite.Support.Common.ITensorOperator op) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lorg/tensorflow/lite/support/common/TensorOperator;)V";

			// Skips creation when a handle is already attached, so a second Java object is never
			// made for one peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
				// A null operator is passed as a null Java reference; a non-null one must derive
				// from Java.Lang.Object or the cast throws before the Java object exists.
				__args [0] = new Java.Interop.JniArgumentValue (op == null ? IntPtr.Zero : ((Java.Lang.Object) op).Handle);
				// Allocates the Java object, hands its local reference over to this wrapper, then
				// runs the Java constructor with the operator; that order lets the constructor
				// already see this peer.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the operator's wrapper alive until construction finishes, so its handle
				// stays valid during the JNI call.
				GC.KeepAlive (op);
			}
		}

		static Delegate GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler ()
		{
			if (cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ == null)
				cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_));
			return cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
		}

		static IntPtr n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
		{
			// Both references belong to the Java caller, so they are looked up with DoNotTransfer;
			// the managed result goes back as a fresh local reference.
			var __this = global::Java.Lang.Object.GetObject<TensorOperatorWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var image = global::Java.Lang.Object.GetObject<TensorImage> (native_image, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Apply (image));
		}

		[Register ("apply", "(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", "GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler")]
		public virtual unsafe TensorImage Apply (TensorImage image)
		{
			const string __id = "apply.(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;";
			try {
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
				// A null image is sent as a null Java reference, and a null Java result comes back
				// as null.
				__args [0] = new Java.Interop.JniArgumentValue (image == null ? IntPtr.Zero : image.Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<TensorImage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Holds the image wrapper alive until Java returns, so its handle is not released
				// mid-call.
				GC.KeepAlive (image);
			}
		}

		static Delegate GetGetOutputImageHeight_IIHandler ()
		{
			if (cb_getOutputImageHeight_II == null)
				cb_getOutputImageHeight_II = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPII_I (n_GetOutputImageHeight_II));
			return cb_getOutputImageHeight_II;
		}

		/// <summary>
		/// The ints cross JNI unchanged, so no object lookup is needed beyond the target itself.
		/// </summary>
		static int n_GetOutputImageHeight_II (IntPtr jnienv, IntPtr native__this, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<TensorOperatorWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetOutputImageHeight (inputImageHeight, inputImageWidth);
		}

		[Register ("getOutputImageHeight", "(II)I", "GetGetOutputImageHeight_IIHandler")]
		public virtual unsafe int GetOutputImageHeight (int inputImageHeight, int inputImageWidth)
		{
			const string __id = "getOutputImageHeight.(II)I";
			// Height goes first and width second to match the "(II)I" signature; with the two
			// swapped, an input of height 480 and width 640 would reach Java as 640 by 480.
			Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [2];
			__args [0] = new Java.Interop.JniArgumentValue (inputImageHeight);
			__args [1] = new Java.Interop.JniArgumentValue (inputImageWidth);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetGetOutputImageWidth_IIHandler ()
		{
			if (cb_getOutputImageWidth_II == null)
				cb_getOutputImageWidth_II = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPII_I (n_GetOutputImageWidth_II));
			return cb_getOutputImageWidth_II;
		}

		static int n_GetOutputImageWidth_II (IntPtr jnienv, IntPtr native__this, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<TensorOperatorWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetOutputImageWidth (inputImageHeight, inputImageWidth);
		}

		[Register ("getOutputImageWidth", "(II)I", "GetGetOutputImageWidth_IIHandler")]
		public virtual unsafe int GetOutputImageWidth (int inputImageHeight, int inputImageWidth)
		{
			// Same argument order as the height query, height then width, so one pair of input
			// sizes can be passed to both methods unchanged.
			const string __id = "getOutputImageWidth.(II)I";
			Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [2];
			__args [0] = new Java.Interop.JniArgumentValue (inputImageHeight);
			__args [1] = new Java.Interop.JniArgumentValue (inputImageWidth);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetInverseTransform_Landroid_graphics_PointF_IIHandler ()
		{
			if (cb_inverseTransform_Landroid_graphics_PointF_II == null)
				cb_inverseTransform_Landroid_graphics_PointF_II = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPLII_L (n_InverseTransform_Landroid_graphics_PointF_II));
			return cb_inverseTransform_Landroid_graphics_PointF_II;
		}

		static IntPtr n_InverseTransform_Landroid_graphics_PointF_II (IntPtr jnienv, IntPtr native__this, IntPtr native_point, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<TensorOperatorWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The point is wrapped with DoNotTransfer because the Java caller keeps its reference.
			var point = global::Java.Lang.Object.GetObject<Android.Graphics.PointF> (native_point, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InverseTransform (point, inputImageHeight, inputImageWidth));
		}

		[Register ("inverseTransform", "(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", "GetInverseTransform_Landroid_graphics_PointF_IIHandler")]
		public virtual unsafe Android.Graphics.PointF InverseTransform (Android.Graphics.PointF point, int inputImageHeight, int inputImageWidth)
		{
			const string __id = "inverseTransform.(Landroid/graphics/PointF;II)Landroid/graphics/PointF;";
			try {
				Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [3];
				// The point is cast to Java.Lang.Object to reach its handle, with null sent as a
				// null reference; the sizes follow in height, width order to match
				// "(Landroid/graphics/PointF;II)".
				__args [0] = new Java.Interop.JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new Java.Interop.JniArgumentValue (inputImageHeight);
				__args [2] = new Java.Interop.JniArgumentValue (inputImageWidth);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned point is wrapped with TransferLocalRef, so the new PointF owns that
				// reference; a null result gives null.
				return global::Java.Lang.Object.GetObject<Android.Graphics.PointF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the point's wrapper alive until the Java call has finished reading it.
				GC.KeepAlive (point);
			}
		}
	}
}
