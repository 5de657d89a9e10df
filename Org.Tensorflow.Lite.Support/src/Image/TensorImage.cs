/*
 * Exposes the Java class org/tensorflow/lite/support/image/TensorImage to .NET as a managed peer
 * that holds a JNI handle to a Java object. Calls go out through the shared static _members table:
 * each getter, constructor and Load overload packs its arguments into JniArgumentValue slots and
 * invokes the Java member by its "name.signature" key, then wraps any returned reference with
 * GetObject. Calls also come back in: each Register attribute names a handler getter that builds,
 * once, a delegate around a static n_ method, which resolves the managed instance from the native
 * handle and calls the virtual member so a managed override runs. Array overloads copy data in
 * both directions, and GC.KeepAlive holds each managed argument until its JNI call has returned.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image {
	/// <summary>
	/// Binds this type to the Java class of the same path; DoNotGenerateAcw=true means no Android
	/// callable wrapper is produced for this type itself, so it only wraps instances of the
	/// existing Java class.
	/// </summary>
	[Register ("org/tensorflow/lite/support/image/TensorImage", DoNotGenerateAcw=true)]
	public class TensorImage : Java.Lang.Object {
		/// <summary>
		/// One table per type caches the Java class reference and the method IDs looked up by the
		/// string keys used below; every call in this type goes through it, so a key that does not
		/// match a real Java name and signature fails only when that call runs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/image/TensorImage", typeof (TensorImage));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same cached peer type that _members
		/// resolved.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the same member table, so inherited machinery looks
		/// members up against this Java class rather than a base one.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this type's Java class handle to the base object; it and ThresholdType below
		/// both come from _members, so they always agree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is typeof(TensorImage) and not the runtime
		/// type of a subclass instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer states whether this wrapper takes
		/// over that reference or leaves it with the caller, and no Java constructor runs.
		/// </summary>
		protected TensorImage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java TensorImage with its no-argument constructor; base gets IntPtr.Zero
		/// so the object starts without a handle.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe TensorImage () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set by the time this body runs, for example when a derived
			// constructor path has attached one; returning keeps a second Java object from being
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than typeof(TensorImage) lets a managed subclass get an
			// instance of its own Java class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached, taking ownership of the local reference, before the Java
			// constructor finishes, so any call back into managed code during construction can
			// already find this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the "()V" constructor on the object allocated by StartCreateInstance, using the
			// same signature string, which must match or the constructor lookup fails.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Creates a Java TensorImage for the given data type, following the same start, attach and
		/// finish steps as the no-argument constructor.
		/// </summary>
		[Register (".ctor", "(Lorg/tensorflow/lite/DataType;)V", "")]
		public unsafe TensorImage (global::Xamarin.TensorFlow.Lite.DataType dataType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the no-argument constructor when a handle is already present.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot on the stack; it lives only for this call, which is enough
				// because JNI reads it synchronously.
				var __args = stackalloc JniArgumentValue [1];
				// A null dataType is sent as a null Java reference; the cast to Java.Lang.Object
				// is what exposes Handle on the DataType wrapper.
				__args [0] = new JniArgumentValue ((dataType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lorg/tensorflow/lite/DataType;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lorg/tensorflow/lite/DataType;)V", this, __args);
			} finally {
				// Keeps the managed DataType wrapper reachable until the JNI call has returned, so
				// its handle stays valid while Java reads it, even if an exception is thrown.
				GC.KeepAlive (dataType);
			}
		}
		/// <summary>
		/// Caches the callback delegate for getBitmap so it is built once and then reused on every
		/// registration request.
		/// </summary>
		static Delegate cb_getBitmap;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Bitmap; it wraps n_GetBitmap with JNINativeWrapper so
		/// the native entry point can be bound when a managed subclass is registered with Java.
		/// </summary>
		static Delegate GetGetBitmapHandler ()
		{
			if (cb_getBitmap == null)
				cb_getBitmap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBitmap);
			return cb_getBitmap;
		}

		/// <summary>
		/// Entry point when Java calls getBitmap on a managed instance: it finds the wrapper
		/// without taking ownership of the caller's reference, reads the virtual Bitmap property so
		/// an override is honoured, and returns a fresh local reference for Java to own.
		/// </summary>
		static IntPtr n_GetBitmap (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Bitmap);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java object's bitmap through a virtual call to getBitmap, so a Java
		/// subclass's override is used as well.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Bitmap Bitmap {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getBitmap' and count(parameter)=0]"
			[Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
			get {
				// The returned local reference is handed to GetObject with TransferLocalRef, so
				// the wrapper owns it and this code must not delete it separately.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBitmap.()Landroid/graphics/Bitmap;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getBuffer callback, filled on first request by the handler
		/// below.
		/// </summary>
		static Delegate cb_getBuffer;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetBuffer; later calls return the same delegate.
		/// </summary>
		static Delegate GetGetBufferHandler ()
		{
			if (cb_getBuffer == null)
				cb_getBuffer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBuffer);
			return cb_getBuffer;
		}

		/// <summary>
		/// Java-to-managed path for getBuffer: resolve the instance, call the possibly overridden
		/// Buffer getter, and return a new local reference to the result.
		/// </summary>
		static IntPtr n_GetBuffer (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Buffer);
		}
#pragma warning restore 0169

		/// <summary>
		/// Fetches the Java ByteBuffer through getBuffer and wraps it; the wrapper refers to the
		/// Java buffer object itself and copies no bytes.
		/// </summary>
		public virtual unsafe global::Java.Nio.ByteBuffer Buffer {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getBuffer' and count(parameter)=0]"
			[Register ("getBuffer", "()Ljava/nio/ByteBuffer;", "GetGetBufferHandler")]
			get {
				// Ownership of the returned local reference passes to the new wrapper through
				// TransferLocalRef, as in Bitmap.
				return global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBuffer.()Ljava/nio/ByteBuffer;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getColorSpaceType callback.
		/// </summary>
		static Delegate cb_getColorSpaceType;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first use and reuses it afterwards.
		/// </summary>
		static Delegate GetGetColorSpaceTypeHandler ()
		{
			if (cb_getColorSpaceType == null)
				cb_getColorSpaceType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetColorSpaceType);
			return cb_getColorSpaceType;
		}

		/// <summary>
		/// Returns the managed ColorSpaceType value to Java as a new local reference to its Java
		/// object.
		/// </summary>
		static IntPtr n_GetColorSpaceType (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ColorSpaceType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the color space type from Java and wraps the returned object as the managed
		/// ColorSpaceType type.
		/// </summary>
		public virtual unsafe global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType ColorSpaceType {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getColorSpaceType' and count(parameter)=0]"
			[Register ("getColorSpaceType", "()Lorg/tensorflow/lite/support/image/ColorSpaceType;", "GetGetColorSpaceTypeHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getColorSpaceType.()Lorg/tensorflow/lite/support/image/ColorSpaceType;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getDataType callback.
		/// </summary>
		static Delegate cb_getDataType;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetDataType for registration.
		/// </summary>
		static Delegate GetGetDataTypeHandler ()
		{
			if (cb_getDataType == null)
				cb_getDataType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDataType);
			return cb_getDataType;
		}

		/// <summary>
		/// Java-to-managed path for getDataType, converting the managed result back into a local
		/// JNI reference.
		/// </summary>
		static IntPtr n_GetDataType (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DataType);
		}
#pragma warning restore 0169

		/// <summary>
		/// The data type is taken from the Java object's getDataType, so it reflects what that
		/// object reports and is never cached here.
		/// </summary>
		public virtual unsafe global::Xamarin.TensorFlow.Lite.DataType DataType {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getDataType' and count(parameter)=0]"
			[Register ("getDataType", "()Lorg/tensorflow/lite/DataType;", "GetGetDataTypeHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Xamarin.TensorFlow.Lite.DataType> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDataType.()Lorg/tensorflow/lite/DataType;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getHeight; its delegate type returns int rather than IntPtr because
		/// the value is a primitive.
		/// </summary>
		static Delegate cb_getHeight;
#pragma warning disable 0169
		/// <summary>
		/// Builds the int-returning callback delegate once.
		/// </summary>
		static Delegate GetGetHeightHandler ()
		{
			if (cb_getHeight == null)
				cb_getHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeight);
			return cb_getHeight;
		}

		/// <summary>
		/// The height goes back to Java as a plain int, so no handle conversion or reference
		/// management is needed.
		/// </summary>
		static int n_GetHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Height;
		}
#pragma warning restore 0169

		/// <summary>
		/// Height as reported by the Java object; each read makes a fresh JNI call.
		/// </summary>
		public virtual unsafe int Height {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getHeight' and count(parameter)=0]"
			[Register ("getHeight", "()I", "GetGetHeightHandler")]
			get {
				// A primitive return comes back directly from InvokeVirtualInt32Method, with
				// nothing to wrap or release.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getHeight.()I", this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getMediaImage callback.
		/// </summary>
		static Delegate cb_getMediaImage;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetMediaImage for registration.
		/// </summary>
		static Delegate GetGetMediaImageHandler ()
		{
			if (cb_getMediaImage == null)
				cb_getMediaImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMediaImage);
			return cb_getMediaImage;
		}

		/// <summary>
		/// Java-to-managed path for getMediaImage, returning a new local reference to the
		/// Android.Media.Image.
		/// </summary>
		static IntPtr n_GetMediaImage (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MediaImage);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the Android media image from the Java object and wraps it as Android.Media.Image.
		/// </summary>
		public virtual unsafe global::Android.Media.Image MediaImage {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getMediaImage' and count(parameter)=0]"
			[Register ("getMediaImage", "()Landroid/media/Image;", "GetGetMediaImageHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Android.Media.Image> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMediaImage.()Landroid/media/Image;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getTensorBuffer callback.
		/// </summary>
		static Delegate cb_getTensorBuffer;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first request.
		/// </summary>
		static Delegate GetGetTensorBufferHandler ()
		{
			if (cb_getTensorBuffer == null)
				cb_getTensorBuffer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTensorBuffer);
			return cb_getTensorBuffer;
		}

		/// <summary>
		/// Returns the managed TensorBuffer value to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetTensorBuffer (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TensorBuffer);
		}
#pragma warning restore 0169

		/// <summary>
		/// Fetches the Java TensorBuffer through getTensorBuffer and wraps it as the managed
		/// TensorBuffer type.
		/// </summary>
		public virtual unsafe global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer TensorBuffer {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getTensorBuffer' and count(parameter)=0]"
			[Register ("getTensorBuffer", "()Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "GetGetTensorBufferHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getTensorBuffer.()Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for getWidth, int-returning like the height callback.
		/// </summary>
		static Delegate cb_getWidth;
#pragma warning disable 0169
		/// <summary>
		/// Builds the width callback delegate once.
		/// </summary>
		static Delegate GetGetWidthHandler ()
		{
			if (cb_getWidth == null)
				cb_getWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidth);
			return cb_getWidth;
		}

		/// <summary>
		/// Width goes back to Java as a primitive int, mirroring n_GetHeight.
		/// </summary>
		static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Width;
		}
#pragma warning restore 0169

		/// <summary>
		/// Width as reported by the Java object, read anew on each access.
		/// </summary>
		public virtual unsafe int Width {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='getWidth' and count(parameter)=0]"
			[Register ("getWidth", "()I", "GetGetWidthHandler")]
			get {
				// Same primitive call path as Height, differing only in the method key.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getWidth.()I", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='createFrom' and count(parameter)=2 and parameter[1][@type='org.tensorflow.lite.support.image.TensorImage'] and parameter[2][@type='org.tensorflow.lite.DataType']]"
		[Register ("createFrom", "(Lorg/tensorflow/lite/support/image/TensorImage;Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/image/TensorImage;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Image.TensorImage CreateFrom (global::Org.Tensorflow.Lite.Support.Image.TensorImage src, global::Xamarin.TensorFlow.Lite.DataType dataType)
		{
			// Static call with no instance; src and dataType go to createFrom as Java references,
			// and the result is wrapped as a TensorImage that owns its local reference.
			try {
				var __args = stackalloc JniArgumentValue [2];
				// src needs no cast because TensorImage already derives from Java.Lang.Object; a
				// null src becomes a null Java reference.
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
				__args [1] = new JniArgumentValue ((dataType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
				// StaticMethods calls on the class itself, resolved from the signature key, rather
				// than on this instance.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("createFrom.(Lorg/tensorflow/lite/support/image/TensorImage;Lorg/tensorflow/lite/DataType;)Lorg/tensorflow/lite/support/image/TensorImage;", __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both arguments stay reachable until createFrom returns, so their handles stay
				// valid for the whole call.
				GC.KeepAlive (src);
				GC.KeepAlive (dataType);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='fromBitmap' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
		[Register ("fromBitmap", "(Landroid/graphics/Bitmap;)Lorg/tensorflow/lite/support/image/TensorImage;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Image.TensorImage FromBitmap (global::Android.Graphics.Bitmap bitmap)
		{
			// Static factory that passes the bitmap to Java fromBitmap and wraps the TensorImage
			// it returns.
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromBitmap.(Landroid/graphics/Bitmap;)Lorg/tensorflow/lite/support/image/TensorImage;", __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the bitmap wrapper alive through the call so its handle is not released
				// while Java reads it.
				GC.KeepAlive (bitmap);
			}
		}
		/// <summary>
		/// Cached delegate for the load(Bitmap) callback; the Action delegate type reflects a
		/// method with no return value.
		/// </summary>
		static Delegate cb_load_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_Load_Landroid_graphics_Bitmap_ for the Register attribute of the Bitmap
		/// overload.
		/// </summary>
		static Delegate GetLoad_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_load_Landroid_graphics_Bitmap_ == null)
				cb_load_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Load_Landroid_graphics_Bitmap_);
			return cb_load_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Java-to-managed path for load(Bitmap): both this and the bitmap are looked up without
		/// taking ownership, since Java still holds those references, and the virtual Load is then
		/// called.
		/// </summary>
		static void n_Load_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_bitmap)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap bitmap = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_bitmap, JniHandleOwnership.DoNotTransfer);
			__this.Load (bitmap);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
		[Register ("load", "(Landroid/graphics/Bitmap;)V", "GetLoad_Landroid_graphics_Bitmap_Handler")]
		public virtual unsafe void Load (global::Android.Graphics.Bitmap bitmap)
		{
			// Sends the bitmap to Java load; the "(Landroid/graphics/Bitmap;)V" key picks this
			// overload among the several Java load methods.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bitmap).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Landroid/graphics/Bitmap;)V", this, __args);
			} finally {
				// The bitmap wrapper stays alive until Java's load has returned.
				GC.KeepAlive (bitmap);
			}
		}

		/// <summary>
		/// Cached delegate for the load(Image) callback.
		/// </summary>
		static Delegate cb_load_Landroid_media_Image_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the media-image load callback on first use.
		/// </summary>
		static Delegate GetLoad_Landroid_media_Image_Handler ()
		{
			if (cb_load_Landroid_media_Image_ == null)
				cb_load_Landroid_media_Image_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Load_Landroid_media_Image_);
			return cb_load_Landroid_media_Image_;
		}

		/// <summary>
		/// Java-to-managed path for load(Image), resolving both references without taking
		/// ownership.
		/// </summary>
		static void n_Load_Landroid_media_Image_ (IntPtr jnienv, IntPtr native__this, IntPtr native_image)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Media.Image image = global::Java.Lang.Object.GetObject<global::Android.Media.Image> (native_image, JniHandleOwnership.DoNotTransfer);
			__this.Load (image);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=1 and parameter[1][@type='android.media.Image']]"
		[Register ("load", "(Landroid/media/Image;)V", "GetLoad_Landroid_media_Image_Handler")]
		public virtual unsafe void Load (global::Android.Media.Image image)
		{
			// Passes an Android.Media.Image to the Java load overload whose signature takes
			// android/media/Image.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Landroid/media/Image;)V", this, __args);
			} finally {
				// Keeps the image wrapper reachable until the JNI call completes.
				GC.KeepAlive (image);
			}
		}

		/// <summary>
		/// Cached delegate for load(float[], int[]); its four IntPtr parameters are the
		/// environment, this, and the two Java arrays.
		/// </summary>
		static Delegate cb_load_arrayFarrayI;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps the float-and-int-array callback.
		/// </summary>
		static Delegate GetLoad_arrayFarrayIHandler ()
		{
			if (cb_load_arrayFarrayI == null)
				cb_load_arrayFarrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Load_arrayFarrayI);
			return cb_load_arrayFarrayI;
		}

		/// <summary>
		/// Java-to-managed path for load(float[], int[]): both Java arrays are first copied into
		/// new managed arrays, because managed code cannot work on the Java arrays directly.
		/// </summary>
		static void n_Load_arrayFarrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_pixels, IntPtr native_shape)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			float[] pixels = (float[]) JNIEnv.GetArray (native_pixels, JniHandleOwnership.DoNotTransfer, typeof (float));
			int[] shape = (int[]) JNIEnv.GetArray (native_shape, JniHandleOwnership.DoNotTransfer, typeof (int));
			// Runs the possibly overridden managed Load on the copies.
			__this.Load (pixels, shape);
			// Writes any changes the managed Load made back into the caller's Java arrays; a null
			// array was never copied and is skipped.
			if (pixels != null)
				JNIEnv.CopyArray (pixels, native_pixels);
			if (shape != null)
				JNIEnv.CopyArray (shape, native_shape);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=2 and parameter[1][@type='float[]'] and parameter[2][@type='int[]']]"
		[Register ("load", "([F[I)V", "GetLoad_arrayFarrayIHandler")]
		public virtual unsafe void Load (float[] pixels, int[] shape)
		{
			// Creates Java copies of both managed arrays before the call, since Java cannot read
			// managed arrays directly.
			IntPtr native_pixels = JNIEnv.NewArray (pixels);
			IntPtr native_shape = JNIEnv.NewArray (shape);
			// The two local array references go straight into the argument slots without the null
			// checks used for objects, because NewArray already produced the value to pass.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_pixels);
				__args [1] = new JniArgumentValue (native_shape);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.([F[I)V", this, __args);
			} finally {
				// After the call, and even if it throws, Java's contents are copied back, so if
				// Java set pixels[0] to 5f the caller's pixels[0] reads 5f; the local reference is
				// then deleted, and a null array skips both steps.
				if (pixels != null) {
					JNIEnv.CopyArray (native_pixels, pixels);
					JNIEnv.DeleteLocalRef (native_pixels);
				}
				// The shape array gets the same copy-back and release as pixels.
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				// Both managed arrays stay reachable until after the copy-back has finished.
				GC.KeepAlive (pixels);
				GC.KeepAlive (shape);
			}
		}

		/// <summary>
		/// Cached delegate for the load(int[], int[]) callback.
		/// </summary>
		static Delegate cb_load_arrayIarrayI;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps the int-array callback.
		/// </summary>
		static Delegate GetLoad_arrayIarrayIHandler ()
		{
			if (cb_load_arrayIarrayI == null)
				cb_load_arrayIarrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Load_arrayIarrayI);
			return cb_load_arrayIarrayI;
		}

		/// <summary>
		/// Same copy-in, call and copy-back steps as the float callback, with pixels read as int.
		/// </summary>
		static void n_Load_arrayIarrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_pixels, IntPtr native_shape)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] pixels = (int[]) JNIEnv.GetArray (native_pixels, JniHandleOwnership.DoNotTransfer, typeof (int));
			int[] shape = (int[]) JNIEnv.GetArray (native_shape, JniHandleOwnership.DoNotTransfer, typeof (int));
			// Calls the int overload of Load on the copied managed arrays.
			__this.Load (pixels, shape);
			// Any changes made to the copies are pushed back into the Java arrays; a null array is
			// left alone.
			if (pixels != null)
				JNIEnv.CopyArray (pixels, native_pixels);
			if (shape != null)
				JNIEnv.CopyArray (shape, native_shape);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='int[]']]"
		[Register ("load", "([I[I)V", "GetLoad_arrayIarrayIHandler")]
		public virtual unsafe void Load (int[] pixels, int[] shape)
		{
			// Integer-pixel variant of the array Load; the "([I[I)V" key sends it to the Java
			// overload that takes two int arrays.
			IntPtr native_pixels = JNIEnv.NewArray (pixels);
			IntPtr native_shape = JNIEnv.NewArray (shape);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_pixels);
				__args [1] = new JniArgumentValue (native_shape);
				// Runs Java load with the two fresh local array references.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.([I[I)V", this, __args);
			} finally {
				// Copies Java's pixels back into the managed array and releases the local
				// reference, unless pixels was null.
				if (pixels != null) {
					JNIEnv.CopyArray (native_pixels, pixels);
					JNIEnv.DeleteLocalRef (native_pixels);
				}
				// Does the same for shape, so both arrays match what Java left in them.
				if (shape != null) {
					JNIEnv.CopyArray (native_shape, shape);
					JNIEnv.DeleteLocalRef (native_shape);
				}
				// Keeps both managed arrays reachable through the copy-back.
				GC.KeepAlive (pixels);
				GC.KeepAlive (shape);
			}
		}

		/// <summary>
		/// Cached delegate for the load(ByteBuffer, ImageProperties) callback.
		/// </summary>
		static Delegate cb_load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the ByteBuffer-and-properties callback delegate once.
		/// </summary>
		static Delegate GetLoad_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_Handler ()
		{
			if (cb_load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ == null)
				cb_load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_);
			return cb_load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_;
		}

		/// <summary>
		/// Java-to-managed path for load(ByteBuffer, ImageProperties), wrapping both arguments
		/// without taking ownership.
		/// </summary>
		static void n_Load_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer, IntPtr native_imageProperties)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer buffer = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Image.ImageProperties imageProperties = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ImageProperties> (native_imageProperties, JniHandleOwnership.DoNotTransfer);
			__this.Load (buffer, imageProperties);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='org.tensorflow.lite.support.image.ImageProperties']]"
		[Register ("load", "(Ljava/nio/ByteBuffer;Lorg/tensorflow/lite/support/image/ImageProperties;)V", "GetLoad_Ljava_nio_ByteBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_Handler")]
		public virtual unsafe void Load (global::Java.Nio.ByteBuffer buffer, global::Org.Tensorflow.Lite.Support.Image.ImageProperties imageProperties)
		{
			// Passes a Java ByteBuffer and its ImageProperties to the matching load overload; the
			// buffer goes across as an object reference, so its contents are not copied by this
			// wrapper.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((buffer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) buffer).Handle);
				// ImageProperties already derives from Java.Lang.Object here, so its Handle is
				// read with no cast; null becomes a null Java reference.
				__args [1] = new JniArgumentValue ((imageProperties == null) ? IntPtr.Zero : imageProperties.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Ljava/nio/ByteBuffer;Lorg/tensorflow/lite/support/image/ImageProperties;)V", this, __args);
			} finally {
				// Both argument wrappers stay alive until the call returns.
				GC.KeepAlive (buffer);
				GC.KeepAlive (imageProperties);
			}
		}

		/// <summary>
		/// Cached delegate for the load(TensorBuffer) callback.
		/// </summary>
		static Delegate cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps the single-TensorBuffer load callback.
		/// </summary>
		static Delegate GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Handler ()
		{
			if (cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_ == null)
				cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_);
			return cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_;
		}

		/// <summary>
		/// Java-to-managed path for load(TensorBuffer).
		/// </summary>
		static void n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer);
			__this.Load (buffer);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=1 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer']]"
		[Register ("load", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", "GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Handler")]
		public virtual unsafe void Load (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer)
		{
			// Passes a TensorBuffer to the one-argument Java load; the signature key keeps it
			// apart from the two-argument TensorBuffer overloads below.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((buffer == null) ? IntPtr.Zero : buffer.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", this, __args);
			} finally {
				// Keeps the TensorBuffer wrapper alive through the call.
				GC.KeepAlive (buffer);
			}
		}

		/// <summary>
		/// Cached delegate for load(TensorBuffer, ColorSpaceType).
		/// </summary>
		static Delegate cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the TensorBuffer-and-color-space callback once.
		/// </summary>
		static Delegate GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_Handler ()
		{
			if (cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_ == null)
				cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_);
			return cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_;
		}

		/// <summary>
		/// Java-to-managed path that wraps the buffer and the color space type, then calls the
		/// virtual Load.
		/// </summary>
		static void n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer, IntPtr native_colorSpaceType)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType colorSpaceType = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType> (native_colorSpaceType, JniHandleOwnership.DoNotTransfer);
			__this.Load (buffer, colorSpaceType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=2 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer'] and parameter[2][@type='org.tensorflow.lite.support.image.ColorSpaceType']]"
		[Register ("load", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/support/image/ColorSpaceType;)V", "GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ColorSpaceType_Handler")]
		public virtual unsafe void Load (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer, global::Org.Tensorflow.Lite.Support.Image.ColorSpaceType colorSpaceType)
		{
			// Passes a TensorBuffer with an explicit ColorSpaceType; the color space needs a cast
			// to Java.Lang.Object to reach its Handle, and the buffer does not.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((buffer == null) ? IntPtr.Zero : buffer.Handle);
				__args [1] = new JniArgumentValue ((colorSpaceType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) colorSpaceType).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/support/image/ColorSpaceType;)V", this, __args);
			} finally {
				// Both argument wrappers stay reachable until Java's load has returned.
				GC.KeepAlive (buffer);
				GC.KeepAlive (colorSpaceType);
			}
		}

		/// <summary>
		/// Cached delegate for load(TensorBuffer, ImageProperties).
		/// </summary>
		static Delegate cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps the TensorBuffer-and-properties callback.
		/// </summary>
		static Delegate GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_Handler ()
		{
			if (cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ == null)
				cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_);
			return cb_load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_;
		}

		/// <summary>
		/// Java-to-managed path that resolves the buffer and properties without taking ownership
		/// and calls the virtual Load.
		/// </summary>
		static void n_Load_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buffer, IntPtr native_imageProperties)
		{
			global::Org.Tensorflow.Lite.Support.Image.TensorImage __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.TensorImage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (native_buffer, JniHandleOwnership.DoNotTransfer);
			global::Org.Tensorflow.Lite.Support.Image.ImageProperties imageProperties = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Image.ImageProperties> (native_imageProperties, JniHandleOwnership.DoNotTransfer);
			__this.Load (buffer, imageProperties);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.image']/class[@name='TensorImage']/method[@name='load' and count(parameter)=2 and parameter[1][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer'] and parameter[2][@type='org.tensorflow.lite.support.image.ImageProperties']]"
		[Register ("load", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/support/image/ImageProperties;)V", "GetLoad_Lorg_tensorflow_lite_support_tensorbuffer_TensorBuffer_Lorg_tensorflow_lite_support_image_ImageProperties_Handler")]
		public virtual unsafe void Load (global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer buffer, global::Org.Tensorflow.Lite.Support.Image.ImageProperties imageProperties)
		{
			// Passes a TensorBuffer with ImageProperties; it differs from the ColorSpaceType
			// overload only in its second parameter, and the signature key picks the matching Java
			// method.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((buffer == null) ? IntPtr.Zero : buffer.Handle);
				__args [1] = new JniArgumentValue ((imageProperties == null) ? IntPtr.Zero : imageProperties.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("load.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;Lorg/tensorflow/lite/support/image/ImageProperties;)V", this, __args);
			} finally {
				// Releases nothing itself: it only keeps both wrappers alive until the JNI call is
				// complete.
				GC.KeepAlive (buffer);
				GC.KeepAlive (imageProperties);
			}
		}

	}
}
