/*
 * Exposes a Java configuration object and its nested builder to managed code over JNI. Each
 * managed member calls a Java method by its JNI name and signature through the class's static
 * _members table. Each n_ method runs the other way: Java calls into a managed override, and the
 * delegate for that call is created on first use by the Get...Handler method named in the member's
 * Register attribute. Typical use is to construct a Builder, chain With... calls that each return
 * a Builder wrapper, then call Build to get a NexusConfig whose getters read the values back from
 * Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Nexus {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']"
	[global::Android.Runtime.RegisterAttribute ("io/intercom/android/nexus/NexusConfig", DoNotGenerateAcw=true)]
	public class NexusConfig : global::Java.Lang.Object {
		/// <summary>
		/// Returns the JNI class handle resolved by _members, so callers can reach the Java class
		/// without holding an instance.
		/// </summary>
		internal static new nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	
		/// <summary>
		/// Points the runtime at this type's own member table, so method lookups resolve against
		/// this Java class and not the base Java.Lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle this wrapper binds to, read from the same _members table
		/// as class_ref.
		/// </summary>
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}


		/// <summary>
		/// The managed type paired with the Java class in _members, reported alongside
		/// ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer decides whether this wrapper takes
		/// ownership of that reference or leaves it with the caller.
		/// </summary>
		protected NexusConfig (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']/constructor[@name='NexusConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe NexusConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer already exists for this instance, so creating
			// another one would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing this.GetType() lets a managed subclass get its own Java peer type rather
			// than the base class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
			// The handle must be set before FinishCreateInstance so the constructor call has a
			// target. TransferLocalRef makes the wrapper own the local reference from here on.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']/constructor[@name='NexusConfig' and count(parameter)=1 and parameter[1][@type='io.intercom.android.nexus.NexusConfig.Builder']]"
		[Register (".ctor", "(Lio/intercom/android/nexus/NexusConfig$Builder;)V", "")]
		public unsafe NexusConfig (global::IO.Intercom.Android.Nexus.NexusConfig.Builder builder) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the parameterless constructor: skip creation when a peer is already
			// attached.
			if (Handle != IntPtr.Zero)
				return;

			var __dataArgs = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null builder is sent as a zero handle, which Java receives as null; how the Java
			// constructor treats null is not visible here.
			__dataArgs [0] = new global::Java.Interop.JniArgumentValue ((builder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
			const string __id = "(Lio/intercom/android/nexus/NexusConfig$Builder;)V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __dataArgs);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __dataArgs);
			// Keeps the builder wrapper reachable until the Java constructor has returned, so its
			// handle cannot be released by a collection mid-call.
			GC.KeepAlive (builder);
		}

		/// <summary>
		/// Cached once per process; the Get... method below fills it on first request.
		/// </summary>
		static Delegate cb_getConnectionTimeout;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; the runtime asks for this delegate when it
		/// registers a native method for a managed subclass that overrides ConnectionTimeout.
		/// </summary>
		static Delegate GetGetConnectionTimeoutHandler ()
		{
			if (cb_getConnectionTimeout == null)
				cb_getConnectionTimeout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetConnectionTimeout);
			return cb_getConnectionTimeout;
		}

		static int n_GetConnectionTimeout (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed wrapper for the Java receiver without taking ownership of its
			// reference, since Java still owns it during the callback.
			global::IO.Intercom.Android.Nexus.NexusConfig __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the managed property, so a managed override's value is what Java receives.
			return __this.ConnectionTimeout;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']/method[@name='getConnectionTimeout' and count(parameter)=0]"
		public virtual unsafe int ConnectionTimeout {
			[Register ("getConnectionTimeout", "()I", "GetGetConnectionTimeoutHandler")]
			get {
				const string __id = "getConnectionTimeout.()I";
				// Invoked virtually, so an override in a Java subclass is honoured. The int is
				// returned as is, with no unit conversion.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getEndpoints;
#pragma warning disable 0169
		static Delegate GetGetEndpointsHandler ()
		{
			if (cb_getEndpoints == null)
				cb_getEndpoints = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEndpoints);
			return cb_getEndpoints;
		}

		/// <summary>
		/// Callback from Java into a managed Endpoints override. It returns the managed list as a
		/// new local Java list reference that the Java caller receives.
		/// </summary>
		static IntPtr n_GetEndpoints (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Nexus.NexusConfig __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<string>.ToLocalJniHandle (__this.Endpoints);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']/method[@name='getEndpoints' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<string> Endpoints {
			[Register ("getEndpoints", "()Ljava/util/List;", "GetGetEndpointsHandler")]
			get {
				const string __id = "getEndpoints.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference returned by Java is handed to the JavaList wrapper, which
				// owns it from here; reads go through to the Java list.
				return JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPresenceHeartbeatInterval;
#pragma warning disable 0169
		static Delegate GetGetPresenceHeartbeatIntervalHandler ()
		{
			if (cb_getPresenceHeartbeatInterval == null)
				cb_getPresenceHeartbeatInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPresenceHeartbeatInterval);
			return cb_getPresenceHeartbeatInterval;
		}

		static int n_GetPresenceHeartbeatInterval (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Nexus.NexusConfig __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands the managed property's value back to Java unchanged.
			return __this.PresenceHeartbeatInterval;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig']/method[@name='getPresenceHeartbeatInterval' and count(parameter)=0]"
		public virtual unsafe int PresenceHeartbeatInterval {
			[Register ("getPresenceHeartbeatInterval", "()I", "GetGetPresenceHeartbeatIntervalHandler")]
			get {
				const string __id = "getPresenceHeartbeatInterval.()I";
				// Virtual Java call like ConnectionTimeout; the interval value passes through
				// untouched.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// The Java class name string must match the registered Java class exactly; every
		/// InstanceMethods lookup in this class goes through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/NexusConfig", typeof (NexusConfig));
		// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']"
		[global::Android.Runtime.RegisterAttribute ("io/intercom/android/nexus/NexusConfig$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {
			/// <summary>
			/// Same role as the outer class_ref, but resolved against the nested Builder class.
			/// </summary>
			internal static new nint class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}
		
			/// <summary>
			/// Routes the builder's method lookups to its own table rather than the outer class's.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override nint ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}


			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Used when a Java Builder reference surfaces in managed code, for example as the
			/// return value of a With... call.
			/// </summary>
			protected Builder (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']/constructor[@name='NexusConfig.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creating a Java peer when one is already attached, as in NexusConfig's
				// constructors.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			static Delegate cb_build;
#pragma warning disable 0169
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Java calls this when a managed subclass overrides Build. The resulting config
			/// wrapper is turned into a local handle for the Java caller.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::IO.Intercom.Android.Nexus.NexusConfig.Builder __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lio/intercom/android/nexus/NexusConfig;", "GetBuildHandler")]
			public virtual unsafe global::IO.Intercom.Android.Nexus.NexusConfig? Build ()
			{
				const string __id = "build.()Lio/intercom/android/nexus/NexusConfig;";
				// Nullable return: GetObject yields null when Java returns a null reference;
				// otherwise it gives a wrapper for the new config.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_withConnectionTimeout_I;
#pragma warning disable 0169
			static Delegate GetWithConnectionTimeout_IHandler ()
			{
				if (cb_withConnectionTimeout_I == null)
					cb_withConnectionTimeout_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_WithConnectionTimeout_I);
				return cb_withConnectionTimeout_I;
			}

			/// <summary>
			/// Bridges a Java call into a managed WithConnectionTimeout override, passing the int
			/// through and returning the resulting builder as a local handle.
			/// </summary>
			static IntPtr n_WithConnectionTimeout_I (IntPtr jnienv, IntPtr native__this, int connection_timeout)
			{
				global::IO.Intercom.Android.Nexus.NexusConfig.Builder __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.WithConnectionTimeout (connection_timeout));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']/method[@name='withConnectionTimeout' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("withConnectionTimeout", "(I)Lio/intercom/android/nexus/NexusConfig$Builder;", "GetWithConnectionTimeout_IHandler")]
			public virtual unsafe global::IO.Intercom.Android.Nexus.NexusConfig.Builder WithConnectionTimeout (int connection_timeout)
			{
				const string __id = "withConnectionTimeout.(I)Lio/intercom/android/nexus/NexusConfig$Builder;";
				var __dataArgs = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The int is passed by value in a one-slot stack array, so no heap allocation or
				// reference cleanup is needed here.
				__dataArgs [0] = new JniArgumentValue (connection_timeout);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __dataArgs);
				// Wraps whatever builder reference Java returned. Chaining continues on that
				// wrapper, and the code does not show whether it is the same Java object as this.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			static Delegate cb_withEndpoints_Ljava_util_List_;
#pragma warning disable 0169
			static Delegate GetWithEndpoints_Ljava_util_List_Handler ()
			{
				if (cb_withEndpoints_Ljava_util_List_ == null)
					cb_withEndpoints_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_WithEndpoints_Ljava_util_List_);
				return cb_withEndpoints_Ljava_util_List_;
			}

			static IntPtr n_WithEndpoints_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_endpoints)
			{
				global::IO.Intercom.Android.Nexus.NexusConfig.Builder __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The incoming list reference belongs to the Java caller, so it is wrapped with
				// DoNotTransfer and left for Java to release.
				global::System.Collections.Generic.IList<string>? endpoints = JavaList<string>.FromJniHandle (native_endpoints, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.WithEndpoints (endpoints));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']/method[@name='withEndpoints' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
			[Register ("withEndpoints", "(Ljava/util/List;)Lio/intercom/android/nexus/NexusConfig$Builder;", "GetWithEndpoints_Ljava_util_List_Handler")]
			public virtual unsafe global::IO.Intercom.Android.Nexus.NexusConfig.Builder WithEndpoints (global::System.Collections.Generic.IList<string>? endpoints)
			{
				const string __id = "withEndpoints.(Ljava/util/List;)Lio/intercom/android/nexus/NexusConfig$Builder;";
				// Builds a Java list from the managed one as a fresh local reference that this
				// method owns and must delete.
				IntPtr native_endpoints = JavaList<string>.ToLocalJniHandle (endpoints);
				try {
					var __dataArgs = stackalloc global::Java.Interop.JniArgumentValue [1];
					__dataArgs [0] = new JniArgumentValue (native_endpoints);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __dataArgs);
					return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Runs even if the Java call throws, so a local reference is not leaked on
					// each call. KeepAlive holds the managed list until the conversion is no
					// longer needed.
					JNIEnv.DeleteLocalRef (native_endpoints);
					GC.KeepAlive (endpoints);
				}
			}

			static Delegate cb_withPresenceHeartbeatInterval_I;
#pragma warning disable 0169
			static Delegate GetWithPresenceHeartbeatInterval_IHandler ()
			{
				if (cb_withPresenceHeartbeatInterval_I == null)
					cb_withPresenceHeartbeatInterval_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_WithPresenceHeartbeatInterval_I);
				return cb_withPresenceHeartbeatInterval_I;
			}

			static IntPtr n_WithPresenceHeartbeatInterval_I (IntPtr jnienv, IntPtr native__this, int presence_heartbeat_interval)
			{
				global::IO.Intercom.Android.Nexus.NexusConfig.Builder __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Same bridge as n_WithConnectionTimeout_I, for the heartbeat interval.
				return JNIEnv.ToLocalJniHandle (__this.WithPresenceHeartbeatInterval (presence_heartbeat_interval));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusConfig.Builder']/method[@name='withPresenceHeartbeatInterval' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("withPresenceHeartbeatInterval", "(I)Lio/intercom/android/nexus/NexusConfig$Builder;", "GetWithPresenceHeartbeatInterval_IHandler")]
			public virtual unsafe global::IO.Intercom.Android.Nexus.NexusConfig.Builder WithPresenceHeartbeatInterval (int presence_heartbeat_interval)
			{
				const string __id = "withPresenceHeartbeatInterval.(I)Lio/intercom/android/nexus/NexusConfig$Builder;";
				var __dataArgs = stackalloc global::Java.Interop.JniArgumentValue [1];
				__dataArgs [0] = new JniArgumentValue (presence_heartbeat_interval);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __dataArgs);
				// As with the other With... methods, the returned Builder wrapper is what the next
				// chained call should use.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// Uses the $-separated JNI name of the nested class; with the outer name, lookups
			/// would hit NexusConfig's methods instead.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/NexusConfig$Builder", typeof (NexusConfig.Builder));
		}
	}

}
