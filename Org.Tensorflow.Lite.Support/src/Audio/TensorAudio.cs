/*
 * Exposes a Java audio-tensor class, its nested format class and that format's builder to managed
 * code by forwarding each managed member to the Java method of the same name through JNI. Outgoing
 * calls build a small argument block, look up the Java method through a per-class member table
 * using a "name.signature" key, and wrap any returned reference in a managed object that takes
 * ownership of it. Incoming calls arrive through static n_ callbacks, reached via handler methods
 * named in Register attributes, which find the managed object and run its possibly overridden
 * member. The two abstract types each get an internal invoker subclass that forwards their
 * abstract members to the Java implementation when Java hands back an object with no managed
 * subclass. The array Load overloads copy the managed array into a new Java array, call Java, then
 * copy the contents back so changes made on the Java side reach the caller's array.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Audio;

// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']"
[global::Android.Runtime.Register ("org/tensorflow/lite/support/audio/TensorAudio", DoNotGenerateAcw=true)]
public class TensorAudio : global::Java.Lang.Object {
	/// <summary>
	/// Member table for the Java class named here; every call below finds its Java method ID
	/// through it, and it is shared by all instances.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/audio/TensorAudio", typeof (TensorAudio));

	/// <summary>
	/// Raw handle of the Java class, read from the member table rather than looked up again.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Points the inherited Java object plumbing at this class's member table rather than the base
	/// class's.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType name the Java class and managed type these members were
	/// bound for; the runtime compares an instance's actual type with them to choose virtual or
	/// non-virtual Java calls.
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
	/// Wraps an existing Java reference; transfer says whether this wrapper takes over that
	/// reference or leaves it to the caller.
	/// </summary>
	protected TensorAudio (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	/// <summary>
	/// Delegate for the getFormat callback, created once on first request and then reused.
	/// </summary>
	static Delegate? cb_getFormat;
#pragma warning disable 0169
	/// <summary>
	/// Reached by the handler name in the Register attribute on Format, not by direct calls, which
	/// is why the unused-member warning is switched off around it.
	/// </summary>
	static Delegate GetGetFormatHandler ()
	{
		if (cb_getFormat is null)
			cb_getFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFormat);
		return cb_getFormat;
	}

	/// <summary>
	/// Runs when Java calls getFormat on an object whose managed type is bound here; DoNotTransfer
	/// leaves the caller's reference alone, and the result goes back as a fresh local reference.
	/// </summary>
	static IntPtr n_GetFormat (IntPtr jnienv, IntPtr native__this)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Format);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='getFormat' and count(parameter)=0]"
	public virtual unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat Format {
		// Ties the getter to the Java method name, its JNI signature and the handler that supplies
		// the callback delegate.
		[Register ("getFormat", "()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;", "GetGetFormatHandler")]
		get {
			// The key is the Java method name, a dot, then its JNI signature; the member table
			// caches the method ID under it.
			const string __id = "getFormat.()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;";
			// InvokeVirtualObjectMethod picks the dispatch from the runtime type of this, so an
			// override calling base.Format reaches the Java code instead of looping back into
			// itself; null means no arguments.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef hands the returned local reference to the wrapper, so it is not
			// left behind in the JNI frame.
			return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	/// <summary>
	/// Cached callback delegate for getTensorBuffer, filled in lazily by the handler below.
	/// </summary>
	static Delegate? cb_getTensorBuffer;
#pragma warning disable 0169
	static Delegate GetGetTensorBufferHandler ()
	{
		if (cb_getTensorBuffer is null)
			cb_getTensorBuffer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTensorBuffer);
		return cb_getTensorBuffer;
	}

	/// <summary>
	/// Finds the managed object behind the Java reference, reads its TensorBuffer property and
	/// returns a new local reference to Java.
	/// </summary>
	static IntPtr n_GetTensorBuffer (IntPtr jnienv, IntPtr native__this)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.TensorBuffer);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='getTensorBuffer' and count(parameter)=0]"
	public virtual unsafe global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer TensorBuffer {
		[Register ("getTensorBuffer", "()Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "GetGetTensorBufferHandler")]
		get {
			// Same key scheme as Format: method name, a dot, then the signature returning a
			// TensorBuffer.
			const string __id = "getTensorBuffer.()Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The returned wrapper owns the local reference, so repeated reads do not pile up
			// references in the JNI frame.
			return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.media.AudioFormat'] and parameter[2][@type='int']]"
	[Register ("create", "(Landroid/media/AudioFormat;I)Lorg/tensorflow/lite/support/audio/TensorAudio;", "")]
	public static unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? Create (global::Android.Media.AudioFormat? format, int sampleCounts)
	{
		// Static Java call, so no instance is passed; the two arguments sit in a stack block that
		// lives only for this call.
		const string __id = "create.(Landroid/media/AudioFormat;I)Lorg/tensorflow/lite/support/audio/TensorAudio;";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null format becomes a Java null; otherwise its handle is passed without changing
			// ownership.
			__args [0] = new JniArgumentValue (format == null ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
			__args [1] = new JniArgumentValue (sampleCounts);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// Unlike the properties, the result is declared nullable, so a Java null comes back to
			// the caller as null.
			return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps the format wrapper reachable until Java has returned, so its handle stays
			// valid during the call.
			GC.KeepAlive (format);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='create' and count(parameter)=2 and parameter[1][@type='org.tensorflow.lite.support.audio.TensorAudio.TensorAudioFormat'] and parameter[2][@type='int']]"
	[Register ("create", "(Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;I)Lorg/tensorflow/lite/support/audio/TensorAudio;", "")]
	public static unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? Create (global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat? format, int sampleCounts)
	{
		// Overload taking the library's own format type; a bare null argument would make a call to
		// Create ambiguous between the two overloads, so callers must give null a type.
		const string __id = "create.(Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;I)Lorg/tensorflow/lite/support/audio/TensorAudio;";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (format == null ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
			__args [1] = new JniArgumentValue (sampleCounts);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Same reason as the other overload: the format object must outlive the Java call that
			// reads its handle.
			GC.KeepAlive (format);
		}
	}

	/// <summary>
	/// Callback delegate for load(AudioRecord), created on first request.
	/// </summary>
	static Delegate? cb_load_Landroid_media_AudioRecord_;
#pragma warning disable 0169
	static Delegate GetLoad_Landroid_media_AudioRecord_Handler ()
	{
		if (cb_load_Landroid_media_AudioRecord_ is null)
			cb_load_Landroid_media_AudioRecord_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_Load_Landroid_media_AudioRecord_);
		return cb_load_Landroid_media_AudioRecord_;
	}

	/// <summary>
	/// Both the object and the record arrive as borrowed references, so neither wrapper takes
	/// ownership; the int result is passed straight back to Java.
	/// </summary>
	static int n_Load_Landroid_media_AudioRecord_ (IntPtr jnienv, IntPtr native__this, IntPtr native_record)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Android.Media.AudioRecord? @record = global::Java.Lang.Object.GetObject<global::Android.Media.AudioRecord> (native_record, JniHandleOwnership.DoNotTransfer)!;
		int __ret = __this.Load (@record);
		return __ret;
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='load' and count(parameter)=1 and parameter[1][@type='android.media.AudioRecord']]"
	[Register ("load", "(Landroid/media/AudioRecord;)I", "GetLoad_Landroid_media_AudioRecord_Handler")]
	public virtual unsafe int Load (global::Android.Media.AudioRecord record)
	{
		const string __id = "load.(Landroid/media/AudioRecord;)I";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The parameter is declared non-nullable, but a null still becomes a Java null here
			// rather than throwing on the managed side.
			__args [0] = new JniArgumentValue (record == null ? IntPtr.Zero : ((global::Java.Lang.Object) record).Handle);
			// The int result of the Java call is returned unchanged to the caller.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
			// Keeps the record wrapper alive until the Java call that reads it has finished.
			GC.KeepAlive (record);
		}
	}

	/// <summary>
	/// Delegate for the float array load callback, cached after first use.
	/// </summary>
	static Delegate? cb_load_arrayF;
#pragma warning disable 0169
	static Delegate GetLoad_arrayFHandler ()
	{
		if (cb_load_arrayF is null)
			cb_load_arrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Load_arrayF);
		return cb_load_arrayF;
	}

	/// <summary>
	/// Runs when Java calls load(float[]) on an object with a managed override: the Java array is
	/// copied into a new managed array, passed to Load, then copied back so in-place changes reach
	/// the Java caller.
	/// </summary>
	static void n_Load_arrayF (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// GetArray makes a managed copy; for a Java array of three floats it returns a new
		// float[3] holding the same values.
		float[] src = (float[]?) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (float));
		__this.Load (src);
		// Copying back is skipped when the Java side passed null, since there is no array to write
		// into.
		if (src != null)
			JNIEnv.CopyArray (src, native_src);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='load' and count(parameter)=1 and parameter[1][@type='float[]']]"
	[Register ("load", "([F)V", "GetLoad_arrayFHandler")]
	public virtual unsafe void Load (float[] src)
	{
		// Key for load with a single float array; [F is the JNI form of float[].
		const string __id = "load.([F)V";
		// Copies the whole managed array into a new Java array; that local reference is what Java
		// receives.
		IntPtr native_src = JNIEnv.NewArray (src);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_src);
			// Void Java call; any result is seen only through changes Java makes to the array
			// contents.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// After the call, even one that threw, the Java array's contents are written back into
			// src and the local reference is deleted, both only when src is non-null.
			if (src != null) {
				JNIEnv.CopyArray (native_src, src);
				JNIEnv.DeleteLocalRef (native_src);
			}
			// Keeps src reachable until the copy back has finished.
			GC.KeepAlive (src);
		}
	}

	/// <summary>
	/// Delegate for the float array load that also takes two ints, cached after first use.
	/// </summary>
	static Delegate? cb_load_arrayFII;
#pragma warning disable 0169
	static Delegate GetLoad_arrayFIIHandler ()
	{
		if (cb_load_arrayFII is null)
			cb_load_arrayFII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_Load_arrayFII);
		return cb_load_arrayFII;
	}

	/// <summary>
	/// The offset and size ints are passed to the managed Load unchanged, and the whole Java array
	/// is copied both ways whatever their values.
	/// </summary>
	static void n_Load_arrayFII (IntPtr jnienv, IntPtr native__this, IntPtr native_src, int offsetInFloat, int sizeInFloat)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		float[] src = (float[]?) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (float));
		// The override gets the full managed copy plus the two ints, and must interpret them
		// itself.
		__this.Load (src, offsetInFloat, sizeInFloat);
		if (src != null)
			JNIEnv.CopyArray (src, native_src);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='load' and count(parameter)=3 and parameter[1][@type='float[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
	[Register ("load", "([FII)V", "GetLoad_arrayFIIHandler")]
	public virtual unsafe void Load (float[] src, int offsetInFloat, int sizeInFloat)
	{
		// Key for load taking a float array and two ints, written [FII.
		const string __id = "load.([FII)V";
		// The whole array is copied, not just the window the two ints describe: with a 10-float
		// array, offset 2 and size 4, all 10 floats go to Java and all 10 come back.
		IntPtr native_src = JNIEnv.NewArray (src);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (native_src);
			// No range check is done here; both ints go to Java as they are.
			__args [1] = new JniArgumentValue (offsetInFloat);
			__args [2] = new JniArgumentValue (sizeInFloat);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Copy back and release happen after the call whether it succeeded or not, as in the
			// other array overloads.
			if (src != null) {
				JNIEnv.CopyArray (native_src, src);
				JNIEnv.DeleteLocalRef (native_src);
			}
			GC.KeepAlive (src);
		}
	}

	/// <summary>
	/// Delegate for the short array load callback, cached after first use.
	/// </summary>
	static Delegate? cb_load_arrayS;
#pragma warning disable 0169
	static Delegate GetLoad_arraySHandler ()
	{
		if (cb_load_arrayS is null)
			cb_load_arrayS = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Load_arrayS);
		return cb_load_arrayS;
	}

	/// <summary>
	/// Same round trip as the float version but with short arrays, which map to Java's 16-bit
	/// short.
	/// </summary>
	static void n_Load_arrayS (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// A Java short[] of length n becomes a new managed short[n] with the same values.
		short[] src = (short[]?) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (short));
		__this.Load (src);
		if (src != null)
			JNIEnv.CopyArray (src, native_src);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='load' and count(parameter)=1 and parameter[1][@type='short[]']]"
	[Register ("load", "([S)V", "GetLoad_arraySHandler")]
	public virtual unsafe void Load (short[] src)
	{
		// Key for load with a single short array; [S is the JNI form of short[].
		const string __id = "load.([S)V";
		// New Java short array holding a copy of src, passed as the only argument.
		IntPtr native_src = JNIEnv.NewArray (src);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_src);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Writes Java's view of the array back into src before the local reference is dropped;
			// the order matters, as the reference is unusable once deleted.
			if (src != null) {
				JNIEnv.CopyArray (native_src, src);
				JNIEnv.DeleteLocalRef (native_src);
			}
			GC.KeepAlive (src);
		}
	}

	/// <summary>
	/// Delegate for the short array load with offset and size, cached after first use.
	/// </summary>
	static Delegate? cb_load_arraySII;
#pragma warning disable 0169
	static Delegate GetLoad_arraySIIHandler ()
	{
		if (cb_load_arraySII is null)
			cb_load_arraySII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_Load_arraySII);
		return cb_load_arraySII;
	}

	/// <summary>
	/// As with the float version, both ints are passed to the override unchanged and the whole
	/// array is copied back afterward.
	/// </summary>
	static void n_Load_arraySII (IntPtr jnienv, IntPtr native__this, IntPtr native_src, int offsetInShort, int sizeInShort)
	{
		global::Org.Tensorflow.Lite.Support.Audio.TensorAudio? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		short[] src = (short[]?) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (short));
		__this.Load (src, offsetInShort, sizeInShort);
		if (src != null)
			JNIEnv.CopyArray (src, native_src);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio']/method[@name='load' and count(parameter)=3 and parameter[1][@type='short[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
	[Register ("load", "([SII)V", "GetLoad_arraySIIHandler")]
	public virtual unsafe void Load (short[] src, int offsetInShort, int sizeInShort)
	{
		// Key for load taking a short array and two ints, written [SII.
		const string __id = "load.([SII)V";
		IntPtr native_src = JNIEnv.NewArray (src);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (native_src);
			__args [1] = new JniArgumentValue (offsetInShort);
			// The offset and size are forwarded without checks; whether they fit the array is
			// decided on the Java side.
			__args [2] = new JniArgumentValue (sizeInShort);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Even when the two ints select only part of the array, every element is copied back
			// into src.
			if (src != null) {
				JNIEnv.CopyArray (native_src, src);
				JNIEnv.DeleteLocalRef (native_src);
			}
			GC.KeepAlive (src);
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat", DoNotGenerateAcw=true)]
	public unsafe abstract class TensorAudioFormat : global::Java.Lang.Object {
		/// <summary>
		/// Separate member table for the nested Java format class, keyed by its $-qualified JNI
		/// name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat", typeof (TensorAudio.TensorAudioFormat));

		internal new static IntPtr class_ref {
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
		/// Wraps an existing Java format object; also used by TensorAudioFormatInvoker.
		/// </summary>
		protected TensorAudioFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']/constructor[@name='TensorAudio.TensorAudioFormat' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public TensorAudioFormat () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and is bound to this wrapper,
			// so creating another would duplicate it.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// StartCreateInstance creates the Java peer for the runtime type of this object, which
			// may be a managed subclass rather than this class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Binds the new reference to this wrapper, which then owns it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction by running the Java no-argument constructor on the new
			// object.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Delegate for the getChannels callback, created on first request.
		/// </summary>
		static Delegate? cb_getChannels;
#pragma warning disable 0169
		static Delegate GetGetChannelsHandler ()
		{
			if (cb_getChannels is null)
				cb_getChannels = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetChannels);
			return cb_getChannels;
		}

		/// <summary>
		/// Lets Java read Channels from a managed subclass; the int comes straight from the managed
		/// override.
		/// </summary>
		static int n_GetChannels (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Channels;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']/method[@name='getChannels' and count(parameter)=0]"
		public abstract int Channels {
			// Abstract here, so managed subclasses must supply it; Java objects without a managed
			// subclass get it from TensorAudioFormatInvoker.
			[Register ("getChannels", "()I", "GetGetChannelsHandler")] get;
		}

		/// <summary>
		/// Delegate for the getSampleRate callback, cached after first use.
		/// </summary>
		static Delegate? cb_getSampleRate;
#pragma warning disable 0169
		static Delegate GetGetSampleRateHandler ()
		{
			if (cb_getSampleRate is null)
				cb_getSampleRate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSampleRate);
			return cb_getSampleRate;
		}

		/// <summary>
		/// Returns the managed override's sample rate to the Java caller as a plain int.
		/// </summary>
		static int n_GetSampleRate (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SampleRate;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']/method[@name='getSampleRate' and count(parameter)=0]"
		public abstract int SampleRate {
			// Abstract like Channels, and served the same way for Java-created objects.
			[Register ("getSampleRate", "()I", "GetGetSampleRateHandler")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']/method[@name='builder' and count(parameter)=0]"
		[Register ("builder", "()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder InvokeBuilder ()
		{
			// Static call with no arguments, so null is passed instead of an argument block.
			const string __id = "builder.()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Builder is abstract, so the wrapper created for the returned reference must be a
			// concrete type such as BuilderInvoker.
			return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat']/method[@name='create' and count(parameter)=1 and parameter[1][@type='android.media.AudioFormat']]"
		[Register ("create", "(Landroid/media/AudioFormat;)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;", "")]
		public static unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat? Create (global::Android.Media.AudioFormat? format)
		{
			// Builds a format object from an Android AudioFormat on the Java side; a null argument
			// is passed on as a Java null.
			const string __id = "create.(Landroid/media/AudioFormat;)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (format == null ? IntPtr.Zero : ((global::Java.Lang.Object) format).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the AudioFormat wrapper alive until the Java call has read it.
				GC.KeepAlive (format);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat.Builder']"
		[global::Android.Runtime.Register ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder", DoNotGenerateAcw=true)]
		public unsafe abstract class Builder : global::Java.Lang.Object {
			/// <summary>
			/// Member table for the doubly nested builder class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder", typeof (TensorAudio.TensorAudioFormat.Builder));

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
			/// Wraps an existing Java builder; BuilderInvoker passes through here.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat.Builder']/constructor[@name='TensorAudio.TensorAudioFormat.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skip creation if this wrapper is already bound to a Java object.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				// Creates the Java builder for this object's runtime type, binds it, then runs the
				// Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			/// <summary>
			/// Delegate for the build callback, cached after first use.
			/// </summary>
			static Delegate? cb_build;
#pragma warning disable 0169
			static Delegate GetBuildHandler ()
			{
				if (cb_build is null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Calls the managed Build and returns the resulting format to Java as a fresh local
			/// reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;", "GetBuildHandler")]
			public virtual unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat Build ()
			{
				// Build is virtual rather than abstract, so it goes through
				// InvokeVirtualObjectMethod like the outer class's getters.
				const string __id = "build.()Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned format wrapper owns its local reference; for a Java object with no
				// managed subclass that wrapper is of a concrete type such as
				// TensorAudioFormatInvoker.
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// Delegate for the setChannels callback, created on first request.
			/// </summary>
			static Delegate? cb_setChannels_I;
#pragma warning disable 0169
			static Delegate GetSetChannels_IHandler ()
			{
				if (cb_setChannels_I is null)
					cb_setChannels_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetChannels_I);
				return cb_setChannels_I;
			}

			/// <summary>
			/// Passes the int to the managed SetChannels and returns the builder it gives back, so
			/// chained calls from Java keep working.
			/// </summary>
			static IntPtr n_SetChannels_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetChannels (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat.Builder']/method[@name='setChannels' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setChannels", "(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;", "GetSetChannels_IHandler")]
			public abstract global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder SetChannels (int p0);

			/// <summary>
			/// Delegate for the setSampleRate callback, cached after first use.
			/// </summary>
			static Delegate? cb_setSampleRate_I;
#pragma warning disable 0169
			static Delegate GetSetSampleRate_IHandler ()
			{
				if (cb_setSampleRate_I is null)
					cb_setSampleRate_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetSampleRate_I);
				return cb_setSampleRate_I;
			}

			/// <summary>
			/// Same pattern as SetChannels: forward the int, return the resulting builder to Java.
			/// </summary>
			static IntPtr n_SetSampleRate_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder? __this = global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetSampleRate (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.audio']/class[@name='TensorAudio.TensorAudioFormat.Builder']/method[@name='setSampleRate' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setSampleRate", "(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;", "GetSetSampleRate_IHandler")]
			public abstract global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder SetSampleRate (int p0);

		}

		[global::Android.Runtime.Register ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder", DoNotGenerateAcw=true)]
		internal class BuilderInvoker : global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder {
			/// <summary>
			/// Its own member table, tied to this invoker type rather than to Builder.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder", typeof (TensorAudio.TensorAudioFormat.BuilderInvoker));

			/// <summary>
			/// Public so the runtime can wrap a Java builder reference it receives.
			/// </summary>
			public BuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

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
			/// InvokeAbstractObjectMethod always dispatches virtually, as the Java method has no
			/// body in its declaring class to call directly.
			/// </summary>
			[Register ("setChannels", "(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;", "GetSetChannels_IHandler")]
			public override unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder SetChannels (int p0)
			{
				const string __id = "setChannels.(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The single int argument goes into a one-slot stack block.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// Returns the builder Java gives back; each call makes a new wrapper that owns its
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			[Register ("setSampleRate", "(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;", "GetSetSampleRate_IHandler")]
			public override unsafe global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder SetSampleRate (int p0)
			{
				// Same key scheme as setChannels, with setSampleRate as the method name.
				const string __id = "setSampleRate.(I)Lorg/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The result is wrapped as a Builder so calls can be chained, as with SetChannels.
				return global::Java.Lang.Object.GetObject<global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

		}
	}

	[global::Android.Runtime.Register ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat", DoNotGenerateAcw=true)]
	internal class TensorAudioFormatInvoker : global::Org.Tensorflow.Lite.Support.Audio.TensorAudio.TensorAudioFormat {
		/// <summary>
		/// Own member table for this invoker, registered under the nested format's Java class name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/audio/TensorAudio$TensorAudioFormat", typeof (TensorAudio.TensorAudioFormatInvoker));

		/// <summary>
		/// Public so the runtime can wrap Java format references it receives.
		/// </summary>
		public TensorAudioFormatInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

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
		/// Answers Channels by calling the Java getter, which is abstract in the declaring class,
		/// so the call is always virtual.
		/// </summary>
		public override unsafe int Channels {
			[Register ("getChannels", "()I", "GetGetChannelsHandler")]
			get {
				const string __id = "getChannels.()I";
				// No arguments, so null is passed; the Java int comes back unchanged.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		/// <summary>
		/// Reads the sample rate from the Java object the same way, with no caching, so each read
		/// is a fresh JNI call.
		/// </summary>
		public override unsafe int SampleRate {
			[Register ("getSampleRate", "()I", "GetGetSampleRateHandler")]
			get {
				const string __id = "getSampleRate.()I";
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

	}
}
