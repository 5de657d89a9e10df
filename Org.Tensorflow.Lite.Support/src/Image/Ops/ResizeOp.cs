/*
 * Exposes a Java image resize operator to managed code, with a nested wrapper for its Java enum of
 * resize methods. Each public method packs its arguments into JNI argument values, calls the Java
 * method of the same name through the shared _members table, and wraps any returned Java reference
 * as a managed object. The static n_ methods run the other way: when Java calls apply,
 * getOutputImageHeight, getOutputImageWidth or inverseTransform, they find the managed peer and
 * call its virtual method, so managed subclasses can override them. Build the operator with the
 * three-argument constructor, passing a value from Bilinear, NearestNeighbor, ValueOf or Values.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image.Ops {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/image/ops/ResizeOp", DoNotGenerateAcw=true)]
	public class ResizeOp : global::Java.Lang.Object, global::Org.Tensorflow.Lite.Support.Image.IImageOperator, global::Org.Tensorflow.Lite.Support.Common.IOperator {

		/// <summary>
		/// Raw JNI handle of the Java ResizeOp class, read from the shared member table.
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
		/// Table of Java members for ResizeOp, shared by every instance; all calls look up methods
		/// here by name and JNI signature, so those strings must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ops/ResizeOp", typeof (ResizeOp));

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members and mark the boundary between
		/// the Java and managed type hierarchies for this wrapper.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass { get { return _members.JniPeerType.PeerReference.Handle; } }

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType { get { return _members.ManagedPeerType; } }

		// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp.ResizeMethod']"
		[Register ("org/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod", DoNotGenerateAcw=true)]
		public sealed class ResizeMethod : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp.ResizeMethod']/field[@name='BILINEAR']"
			[Register ("BILINEAR")]
			public static global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod Bilinear {
				get {
					// The static field is read again from Java on each access, and the local
					// reference it returns is handed over to the managed wrapper.
					var __v = _members.StaticFields.GetObjectValue ("BILINEAR.Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;");
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp.ResizeMethod']/field[@name='NEAREST_NEIGHBOR']"
			[Register ("NEAREST_NEIGHBOR")]
			public static global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod NearestNeighbor {
				get {
					// Reads the Java NEAREST_NEIGHBOR constant the same way Bilinear does, with a
					// fresh JNI lookup on every access.
					var __v = _members.StaticFields.GetObjectValue ("NEAREST_NEIGHBOR.Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;");
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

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

			static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod", typeof (ResizeMethod));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass { get { return _members.JniPeerType.PeerReference.Handle; } }

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType { get { return _members.ManagedPeerType; } }

			/// <summary>
			/// Used when an existing Java enum reference is wrapped, for example by GetObject in
			/// the properties and methods above; transfer says who owns that reference.
			/// </summary>
			internal ResizeMethod (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp.ResizeMethod']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod ValueOf (string name)
			{
				// The managed name is copied into a new Java string, whose local reference this
				// method owns.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;", __args);
					return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs even if the Java call throws, so the local string reference never
					// leaks.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp.ResizeMethod']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;", "")]
			public static unsafe global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod [] Values ()
			{
				// Key of the Java static values() method: its name followed by its JNI signature.
				const string __id = "values.()[Lorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// The returned Java array becomes a managed array of enum wrappers, and the
					// local reference is released as part of the conversion.
					return (global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod));
				} finally {
				}
			}
		}

		/// <summary>
		/// Wraps a Java ResizeOp that already exists; transfer decides whether this wrapper takes
		/// ownership of javaReference.
		/// </summary>
		protected ResizeOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public global::Java.Lang.Object Apply (global::Java.Lang.Object p0)
		{
			// A null input reaches Java as a null reference. Any other input is cast by its Java
			// type, so a wrapper of a Java TensorImage is passed through whatever its managed type.
			return Apply (global::Java.Interop.JavaObjectExtensions.JavaCast<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (p0));
		}

		/// <summary>
		/// Caches the delegate that Java uses to reach n_Apply, so it is created once and reused.
		/// </summary>
		static Delegate cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
#pragma warning disable 0169
		static Delegate GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler ()
		{
			// Creates the delegate on first request only; later calls return the cached one.
			if (cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ == null)
				cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_);
			return cb_apply_Lorg_tensorflow_lite_support_image_TensorImage_;
		}

		/// <summary>
		/// Entry point for calls from Java to apply; the pointers arrive as raw JNI handles and
		/// must be wrapped before managed code can use them.
		/// </summary>
		static IntPtr n_Apply_Lorg_tensorflow_lite_support_image_TensorImage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
		{
			// DoNotTransfer because the handles belong to the Java caller, and the wrapper must
			// not release them.
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var image = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.TensorImage> (native_image, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.Apply (image);
			// The result goes back to Java as a new local reference; a null result becomes a null
			// handle.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		[Register ("apply", "(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", "GetApply_Lorg_tensorflow_lite_support_image_TensorImage_Handler")]
		public virtual unsafe global::Org.Tensorflow.Lite.Support.Image.TensorImage Apply (global::Org.Tensorflow.Lite.Support.Image.TensorImage image)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null image is passed to Java as a null reference rather than failing in
				// managed code.
				__args [0] = new JniArgumentValue (image == null ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				// Calls the Java apply method by name and signature on this object's Java peer.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("apply.(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", this, __args);
				// Wraps the Java result and takes ownership of the local reference it came back
				// in.
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the image wrapper alive until the Java call has finished, so its handle
				// stays valid throughout.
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
		/// Called from Java; the two ints pass straight through to the managed virtual method,
		/// height first, then width.
		/// </summary>
		static int n_GetOutputImageHeight_II (IntPtr jnienv, IntPtr native__this, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.GetOutputImageHeight (inputImageHeight, inputImageWidth);
			return __ret;
		}
#pragma warning restore 0169

		[Register ("getOutputImageHeight", "(II)I", "GetGetOutputImageHeight_IIHandler")]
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
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.GetOutputImageWidth (inputImageHeight, inputImageWidth);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same calling pattern as GetOutputImageHeight, with height before width; only the Java
		/// method called differs.
		/// </summary>
		[Register ("getOutputImageWidth", "(II)I", "GetGetOutputImageWidth_IIHandler")]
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
		/// Called from Java; wraps the point without taking ownership, then returns the managed
		/// result as a new local reference.
		/// </summary>
		static IntPtr n_InverseTransform_Landroid_graphics_PointF_II (IntPtr jnienv, IntPtr native__this, IntPtr native_point, int inputImageHeight, int inputImageWidth)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var point = global::Java.Lang.Object.GetObject<Android.Graphics.PointF> (native_point, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.InverseTransform (point, inputImageHeight, inputImageWidth);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Maps a point back through this operator for an input of the given height and width; Java
		/// computes the result and returns it as a PointF.
		/// </summary>
		[Register ("inverseTransform", "(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", "GetInverseTransform_Landroid_graphics_PointF_IIHandler")]
		public virtual unsafe global::Android.Graphics.PointF InverseTransform (global::Android.Graphics.PointF point, int inputImageHeight, int inputImageWidth)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null point is sent to Java as a null reference.
				__args [0] = new JniArgumentValue (point == null ? IntPtr.Zero : ((global::Java.Lang.Object) point).Handle);
				__args [1] = new JniArgumentValue (inputImageHeight);
				__args [2] = new JniArgumentValue (inputImageWidth);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("inverseTransform.(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the point wrapper alive until the Java call returns.
				GC.KeepAlive (point);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.image.ops']/class[@name='ResizeOp']/constructor[@name='ResizeOp' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='org.tensorflow.lite.support.image.ops.ResizeOp.ResizeMethod']]"
		[Register (".ctor", "(IILorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;)V", "")]
		public unsafe ResizeOp (int targetHeight, int targetWidth, global::Org.Tensorflow.Lite.Support.Image.Ops.ResizeOp.ResizeMethod resizeMethod) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer is already attached, this skips creating another Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (targetHeight);
				__args [1] = new JniArgumentValue (targetWidth);
				// A null resizeMethod is passed to Java as a null reference; the Java constructor
				// decides what happens next.
				__args [2] = new JniArgumentValue ((resizeMethod == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resizeMethod).Handle);
				// Uses GetType() rather than ResizeOp, so a managed subclass gets a Java object of
				// its own registered type.
				var __rm = _members.InstanceMethods.StartCreateInstance ("(IILorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Finishes construction only after SetHandle, because it works on this wrapper,
				// which must already hold the new handle.
				_members.InstanceMethods.FinishCreateInstance ("(IILorg/tensorflow/lite/support/image/ops/ResizeOp$ResizeMethod;)V", this, __args);
			} finally {
				// Keeps the enum wrapper alive until the Java constructor has run.
				GC.KeepAlive (resizeMethod);
			}
		}

	}
}
