/*
 * Lets C# call a Java object that implements the NexusListener interface. The constructor checks
 * that the object really implements it, then keeps a global reference to its concrete class. Each
 * call method looks up its JNI method ID on that class once, caches it in an instance field, and
 * invokes the Java method on the wrapped handle. The static handler and n_ callback pairs go the
 * other way, routing Java calls into a managed INexusListener. Dispose releases the class
 * reference.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Nexus {

	[global::Android.Runtime.Register ("io/intercom/android/nexus/NexusListener", DoNotGenerateAcw=true)]
	internal class INexusListenerInvoker : global::Java.Lang.Object, INexusListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/NexusListener", typeof (INexusListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Uses the wrapped object's own class, obtained in the constructor, and not the interface
		/// class held by _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		/// <summary>
		/// Resolves the handle to a managed INexusListener through the runtime's object lookup;
		/// transfer controls ownership of the handle.
		/// </summary>
		public static INexusListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<INexusListener> (handle, transfer);
		}

		/// <summary>
		/// Throws InvalidCastException naming the object's Java class if the handle does not
		/// implement NexusListener; it runs inside the base constructor call, so nothing is wrapped
		/// when the check fails.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "io.intercom.android.nexus.NexusListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference at most once: the field is zeroed, so a repeated
		/// Dispose skips the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INexusListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that would not outlive the current JNI
			// frame, so it is promoted to a global one kept for method lookups, and the local one
			// is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_notifyEvent_Lio_intercom_android_nexus_NexusEvent_;
#pragma warning disable 0169
		static Delegate GetNotifyEvent_Lio_intercom_android_nexus_NexusEvent_Handler ()
		{
			if (cb_notifyEvent_Lio_intercom_android_nexus_NexusEvent_ == null)
				cb_notifyEvent_Lio_intercom_android_nexus_NexusEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_NotifyEvent_Lio_intercom_android_nexus_NexusEvent_);
			return cb_notifyEvent_Lio_intercom_android_nexus_NexusEvent_;
		}

		/// <summary>
		/// Runs when Java calls notifyEvent on a managed implementation: both the listener and the
		/// event are resolved to managed peers without taking ownership of Java's references.
		/// </summary>
		static void n_NotifyEvent_Lio_intercom_android_nexus_NexusEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.INexusListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.NotifyEvent (p0);
		}
#pragma warning restore 0169

		IntPtr id_notifyEvent_Lio_intercom_android_nexus_NexusEvent_;
		public unsafe void NotifyEvent (global::IO.Intercom.Android.Nexus.NexusEvent? p0)
		{
			// The method ID is fetched on first use and reused on later calls on this instance.
			if (id_notifyEvent_Lio_intercom_android_nexus_NexusEvent_ == IntPtr.Zero)
				id_notifyEvent_Lio_intercom_android_nexus_NexusEvent_ = JNIEnv.GetMethodID (class_ref, "notifyEvent", "(Lio/intercom/android/nexus/NexusEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// The event is passed as its JNI handle, matching the
			// (Lio/intercom/android/nexus/NexusEvent;)V signature.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_notifyEvent_Lio_intercom_android_nexus_NexusEvent_, __args);
		}

		static Delegate cb_onConnect;
#pragma warning disable 0169
		static Delegate GetOnConnectHandler ()
		{
			if (cb_onConnect == null)
				cb_onConnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnConnect);
			return cb_onConnect;
		}

		/// <summary>
		/// Same routing as n_NotifyEvent, for the argumentless onConnect; onConnectFailed and
		/// onShutdown below follow the same pattern.
		/// </summary>
		static void n_OnConnect (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.INexusListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnConnect ();
		}
#pragma warning restore 0169

		IntPtr id_onConnect;
		public unsafe void OnConnect ()
		{
			if (id_onConnect == IntPtr.Zero)
				id_onConnect = JNIEnv.GetMethodID (class_ref, "onConnect", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnect);
		}

		static Delegate cb_onConnectFailed;
#pragma warning disable 0169
		static Delegate GetOnConnectFailedHandler ()
		{
			if (cb_onConnectFailed == null)
				cb_onConnectFailed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnConnectFailed);
			return cb_onConnectFailed;
		}

		static void n_OnConnectFailed (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.INexusListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnConnectFailed ();
		}
#pragma warning restore 0169

		IntPtr id_onConnectFailed;
		public unsafe void OnConnectFailed ()
		{
			if (id_onConnectFailed == IntPtr.Zero)
				id_onConnectFailed = JNIEnv.GetMethodID (class_ref, "onConnectFailed", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnectFailed);
		}

		static Delegate cb_onShutdown;
#pragma warning disable 0169
		static Delegate GetOnShutdownHandler ()
		{
			if (cb_onShutdown == null)
				cb_onShutdown = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnShutdown);
			return cb_onShutdown;
		}

		static void n_OnShutdown (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.INexusListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnShutdown ();
		}
#pragma warning restore 0169

		IntPtr id_onShutdown;
		public unsafe void OnShutdown ()
		{
			if (id_onShutdown == IntPtr.Zero)
				id_onShutdown = JNIEnv.GetMethodID (class_ref, "onShutdown", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onShutdown);
		}

	}
}
