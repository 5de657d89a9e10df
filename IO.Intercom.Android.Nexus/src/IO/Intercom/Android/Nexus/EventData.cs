/*
 * Binds a Java HashMap subclass that adds typed lookups, optLong and optString, each with and
 * without a default value. Each lookup converts its C# arguments to JNI values, invokes the Java
 * method by name and signature string, converts the result back, and deletes its local references
 * in a finally block. For every lookup there is also a cached delegate and a static n_ callback
 * named in its Register attribute; Java uses these to route calls on a managed subclass into the
 * overriding C# method. Maps are built through either the no-argument or the initial-capacity Java
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Nexus {

	[global::Android.Runtime.Register ("io/intercom/android/nexus/EventData", DoNotGenerateAcw=true)]
	public class EventData : global::Java.Util.HashMap {

		/// <summary>
		/// Member lookup keyed by the Java class name; every JNI call below resolves its method
		/// through it by a name and signature string.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/EventData", typeof (EventData));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java EventData reference is wrapped rather than created; transfer
		/// decides who releases that reference.
		/// </summary>
		protected EventData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe EventData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if a Java object is already attached to this peer, so a second one is
			// not created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The ()V signature selects Java's no-argument constructor; the handle must be set
			// between the start and finish calls.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[Register (".ctor", "(I)V", "")]
		public unsafe EventData (int initialCapacity) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The single int argument is packed in a stack array that matches the (I)V signature,
			// e.g. EventData(16) passes 16 to the Java int constructor.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (initialCapacity);
			var __r = _members.InstanceMethods.StartCreateInstance ("(I)V", ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(I)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed optLong(String) callback; the handler below
		/// creates it on first request.
		/// </summary>
		static Delegate? cb_optLong_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in OptLong's Register attribute so the runtime can bind Java's optLong(String) to
		/// n_OptLong_Ljava_lang_String_ for managed subclasses.
		/// </summary>
		static Delegate GetOptLong_Ljava_lang_String_Handler ()
		{
			if (cb_optLong_Ljava_lang_String_ == null)
				cb_optLong_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_J) n_OptLong_Ljava_lang_String_);
			return cb_optLong_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for calls from Java: resolves the managed peer for native__this, converts
		/// the key without taking ownership of the caller's reference, and dispatches through the
		/// virtual OptLong so that a managed override runs.
		/// </summary>
		static long n_OptLong_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.EventData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			long __ret = __this.OptLong (key);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='EventData']/method[@name='optLong' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("optLong", "(Ljava/lang/String;)J", "GetOptLong_Ljava_lang_String_Handler")]
		public virtual unsafe long OptLong (string? key)
		{
			// Creates a JNI local reference for the key; the finally block releases it whether or
			// not the Java call throws.
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				// Calls Java's optLong by name and signature; for a managed subclass Java.Interop
				// makes this call nonvirtually, so base.OptLong reaches Java instead of
				// re-entering the override.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("optLong.(Ljava/lang/String;)J", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		static Delegate cb_optLong_Ljava_lang_String_J;
#pragma warning disable 0169
		static Delegate GetOptLong_Ljava_lang_String_JHandler ()
		{
			if (cb_optLong_Ljava_lang_String_J == null)
				cb_optLong_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLJ_J) n_OptLong_Ljava_lang_String_J);
			return cb_optLong_Ljava_lang_String_J;
		}

		/// <summary>
		/// Same path as the one-argument callback, with the long default passed through unchanged
		/// as a primitive.
		/// </summary>
		static long n_OptLong_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_key, long defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.EventData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			long __ret = __this.OptLong (key, defaultValue);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='EventData']/method[@name='optLong' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='long']]"
		[Register ("optLong", "(Ljava/lang/String;J)J", "GetOptLong_Ljava_lang_String_JHandler")]
		public virtual unsafe long OptLong (string? key, long defaultValue)
		{
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				// Two arguments in the order of the signature (Ljava/lang/String;J)J:
				// OptLong("id", 5) puts the key handle in slot 0 and 5 in slot 1, and reads back a
				// long.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (defaultValue);
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("optLong.(Ljava/lang/String;J)J", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		static Delegate cb_optString_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOptString_Ljava_lang_String_Handler ()
		{
			if (cb_optString_Ljava_lang_String_ == null)
				cb_optString_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OptString_Ljava_lang_String_);
			return cb_optString_Ljava_lang_String_;
		}

		static IntPtr n_OptString_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.EventData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			string? __ret = __this.OptString (key);
			// Returns a new JNI local reference to the managed result for the Java caller.
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='EventData']/method[@name='optString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("optString", "(Ljava/lang/String;)Ljava/lang/String;", "GetOptString_Ljava_lang_String_Handler")]
		public virtual unsafe string? OptString (string? key)
		{
			IntPtr native_key = JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("optString.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// Converts the returned Java string and, through TransferLocalRef, releases its
				// local reference.
				var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __rsval;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
			}
		}

		static Delegate cb_optString_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOptString_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_optString_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_optString_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_OptString_Ljava_lang_String_Ljava_lang_String_);
			return cb_optString_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both strings come from the Java caller and are read without taking ownership of them.
		/// </summary>
		static IntPtr n_OptString_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key, IntPtr native_defaultValue)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.EventData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			string? defaultValue = JNIEnv.GetString (native_defaultValue, JniHandleOwnership.DoNotTransfer);
			string? __ret = __this.OptString (key, defaultValue);
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='EventData']/method[@name='optString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("optString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetOptString_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string? OptString (string? key, string? defaultValue)
		{
			IntPtr native_key = JNIEnv.NewString (key);
			// Each string argument gets its own local reference, and the finally block releases
			// both.
			IntPtr native_defaultValue = JNIEnv.NewString (defaultValue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_defaultValue);
				// The signature (Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String; takes the
				// key and then the default, matching the order of the argument slots.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("optString.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				var __rsval = JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __rsval;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_defaultValue);
			}
		}

	}
}
