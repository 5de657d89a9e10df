/*
 * Exposes a Java client object to managed code by forwarding each property and method through JNI
 * to the Java method of the same name and signature, and by letting Java calls reach managed
 * overrides. An outbound call looks up its Java method by a "name.signature" key in the shared
 * static _members table and packs its arguments into a stack-allocated JNI argument array. It then
 * frees any local reference it created once the call returns or throws. Each inbound path uses a
 * delegate created lazily by a Get...Handler method named in a Register attribute; the n_ method
 * it wraps finds the managed wrapper for the Java object and calls the virtual member. The four
 * events share one listener implementor, which is registered with AddEventListener on the first
 * subscription and removed with RemoveEventListener once it reports itself empty.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Nexus
{
    // Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']"
    [global::Android.Runtime.Register("io/intercom/android/nexus/NexusClient", DoNotGenerateAcw=true)]
    public class NexusClient : global::Java.Lang.Object
    {
        /// <summary>
        /// Per-type table of JNI members keyed by the Java class name and tied to this managed
        /// type; every outbound call below resolves its Java method ID through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/nexus/NexusClient", typeof (NexusClient));

        /// <summary>
        /// Raw JNI handle of the Java class, read from the same _members table; the new modifier
        /// hides the base class member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base Java.Lang.Object this type's member table, so inherited code looks up
        /// members on this Java class.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// Threshold class and type report this binding's own Java class and managed type; the
        /// runtime compares them with an instance's actual type to tell this class apart from a
        /// subclass.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Managed counterpart of ThresholdClass, taken from the same member table so the two
        /// always describe the same pair.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java object: javaReference is its JNI handle, and transfer says
        /// whether this wrapper takes over that reference or leaves it with the caller.
        /// </summary>
        protected NexusClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of isConnected; null until
        /// GetIsConnectedHandler first runs.
        /// </summary>
        static Delegate? cb_isConnected;
#pragma warning disable 0169
        static Delegate GetIsConnectedHandler ()
        {
            // Created on the first request and reused afterwards; the cast picks the delegate type
            // matching n_IsConnected's signature of two pointers in and a bool out.
            if (cb_isConnected == null)
                cb_isConnected = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsConnected);
            return cb_isConnected;
        }

        /// <summary>
        /// Runs when Java calls isConnected on an object with a managed wrapper: it finds that
        /// wrapper for native__this and reads the virtual property, so an override's value goes
        /// back to Java.
        /// </summary>
        static bool n_IsConnected (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the JNI reference belongs to the Java caller, and the wrapper
            // must not delete it; if no wrapper came back, reading IsConnected throws
            // NullReferenceException.
            return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IsConnected;
        }
#pragma warning restore 0169

        /// <summary>
        /// Virtual, so a managed subclass can override it; Java calls to isConnected on such an
        /// object then reach the override through GetIsConnectedHandler.
        /// </summary>
        public virtual unsafe bool IsConnected {
            // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='isConnected' and count(parameter)=0]"
            [Register ("isConnected", "()Z", "GetIsConnectedHandler")]
            get {
                // Key under which _members caches the Java method ID: the Java method name, a dot,
                // then its JNI signature, here no arguments and a boolean result.
                const string __id = "isConnected.()Z";
        
                try {
                    // Passes a null argument pointer because isConnected takes no arguments; the
                    // call goes to the Java object behind this, and its boolean comes back as a C#
                    // bool.
                    var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of getTopics, filled in by GetGetTopicsHandler.
        /// </summary>
        static Delegate? cb_getTopics;
#pragma warning disable 0169
        static Delegate GetGetTopicsHandler ()
        {
            if (cb_getTopics == null)
                cb_getTopics = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTopics);
            return cb_getTopics;
        }

        /// <summary>
        /// Serves Java's getTopics from the managed Topics property, so an override of the getter
        /// decides what Java sees.
        /// </summary>
        static IntPtr n_GetTopics (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the managed list to a Java list and returns a new local reference, which
            // then belongs to the Java caller.
            return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.Topics);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached delegate for Java calls of setTopics.
        /// </summary>
        static Delegate? cb_setTopics_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetSetTopics_Ljava_util_List_Handler ()
        {
            if (cb_setTopics_Ljava_util_List_ == null)
                cb_setTopics_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTopics_Ljava_util_List_);
            return cb_setTopics_Ljava_util_List_;
        }

        /// <summary>
        /// Serves Java's setTopics: wraps the incoming java.util.List as a managed
        /// IList&lt;string&gt; and assigns it through the virtual setter.
        /// </summary>
        static void n_SetTopics_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newTopics)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // DoNotTransfer leaves the argument's reference with the Java caller; the wrapper does
            // not take it over.
            var newTopics = global::Android.Runtime.JavaList<string>.FromJniHandle (native_newTopics, JniHandleOwnership.DoNotTransfer)!;
            __this.Topics = newTopics;
        }
#pragma warning restore 0169

        /// <summary>
        /// Topic list of the Java object, read through getTopics and replaced through setTopics.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<string>? Topics {
            // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='getTopics' and count(parameter)=0]"
            [Register ("getTopics", "()Ljava/util/List;", "GetGetTopicsHandler")]
            get {
                // Key for getTopics: no arguments and a java.util.List result.
                const string __id = "getTopics.()Ljava/util/List;";
        
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // The returned local reference is owned by this call, so TransferLocalRef
                    // hands it to the new JavaList<string> wrapper, and no separate DeleteLocalRef
                    // is needed here.
                    return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
                } finally {
                }
            }
            // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='setTopics' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
            [Register ("setTopics", "(Ljava/util/List;)V", "GetSetTopics_Ljava_util_List_Handler")]
            set {
                const string __id = "setTopics.(Ljava/util/List;)V";
                // Builds a Java list from the assigned value before the call; its local reference
                // must outlive the Java call, so it is freed only in the finally block.
                IntPtr native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
                try {
                    // One-slot argument array on the stack; it lives only for this call, so
                    // nothing is allocated on the heap for the argument.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Frees the local reference whether the Java call returns or throws, so
                    // repeated assignments do not pile up local references in the current JNI
                    // frame.
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                    // Keeps value reachable until the Java call has finished, so its managed
                    // object cannot be collected while Java still works with the list built from
                    // it.
                    GC.KeepAlive (value);
                }
            }
        }


        /// <summary>
        /// Cached delegate for Java calls of addEventListener.
        /// </summary>
        static Delegate? cb_addEventListener_Lio_intercom_android_nexus_NexusListener_;
#pragma warning disable 0169
        static Delegate GetAddEventListener_Lio_intercom_android_nexus_NexusListener_Handler ()
        {
            if (cb_addEventListener_Lio_intercom_android_nexus_NexusListener_ == null)
                cb_addEventListener_Lio_intercom_android_nexus_NexusListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddEventListener_Lio_intercom_android_nexus_NexusListener_);
            return cb_addEventListener_Lio_intercom_android_nexus_NexusListener_;
        }

        /// <summary>
        /// Serves Java's addEventListener by resolving both the client and the listener to managed
        /// objects and calling the virtual method.
        /// </summary>
        static void n_AddEventListener_Lio_intercom_android_nexus_NexusListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var listener = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.INexusListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
            __this.AddEventListener (listener);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='addEventListener' and count(parameter)=1 and parameter[1][@type='io.intercom.android.nexus.NexusListener']]"
        [Register ("addEventListener", "(Lio/intercom/android/nexus/NexusListener;)V", "GetAddEventListener_Lio_intercom_android_nexus_NexusListener_Handler")]
        public virtual unsafe void AddEventListener (global::IO.Intercom.Android.Nexus.INexusListener? listener)
        {
            // Registers a listener on the Java object; the four events below call this once for
            // their shared implementor.
            const string __id = "addEventListener.(Lio/intercom/android/nexus/NexusListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null listener is passed to Java as a null reference; a non-null one must be a
                // Java.Lang.Object, or the cast throws InvalidCastException before any Java call
                // is made.
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the listener's managed object alive until the Java call returns, since
                // only its raw handle was placed in the argument array.
                GC.KeepAlive (listener);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of addTopics.
        /// </summary>
        static Delegate? cb_addTopics_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetAddTopics_Ljava_util_List_Handler ()
        {
            if (cb_addTopics_Ljava_util_List_ == null)
                cb_addTopics_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddTopics_Ljava_util_List_);
            return cb_addTopics_Ljava_util_List_;
        }

        /// <summary>
        /// Serves Java's addTopics by wrapping the Java list argument and calling the virtual
        /// AddTopics.
        /// </summary>
        static void n_AddTopics_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newTopics)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var newTopics = global::Android.Runtime.JavaList<string>.FromJniHandle (native_newTopics, JniHandleOwnership.DoNotTransfer)!;
            __this.AddTopics (newTopics);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='addTopics' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
        [Register ("addTopics", "(Ljava/util/List;)V", "GetAddTopics_Ljava_util_List_Handler")]
        public virtual unsafe void AddTopics (global::System.Collections.Generic.IList<string>? newTopics)
        {
            // Calls Java addTopics; the list is converted to a Java list first, and its local
            // reference is released in finally, as in the Topics setter.
            const string __id = "addTopics.(Ljava/util/List;)V";
            IntPtr native_newTopics = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (newTopics);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_newTopics);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_newTopics);
                GC.KeepAlive (newTopics);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of clearTopics.
        /// </summary>
        static Delegate? cb_clearTopics;
#pragma warning disable 0169
        static Delegate GetClearTopicsHandler ()
        {
            if (cb_clearTopics == null)
                cb_clearTopics = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearTopics);
            return cb_clearTopics;
        }

        /// <summary>
        /// Serves Java's clearTopics; with no arguments, only the target object needs resolving.
        /// </summary>
        static void n_ClearTopics (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ClearTopics ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='clearTopics' and count(parameter)=0]"
        [Register ("clearTopics", "()V", "GetClearTopicsHandler")]
        public virtual unsafe void ClearTopics ()
        {
            // Calls Java clearTopics; there is nothing to convert or keep alive, so the call
            // passes a null argument pointer.
            const string __id = "clearTopics.()V";
        
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of connect, the only method here taking two arguments.
        /// </summary>
        static Delegate? cb_connect_Lio_intercom_android_nexus_NexusConfig_Z;
#pragma warning disable 0169
        static Delegate GetConnect_Lio_intercom_android_nexus_NexusConfig_ZHandler ()
        {
            if (cb_connect_Lio_intercom_android_nexus_NexusConfig_Z == null)
                cb_connect_Lio_intercom_android_nexus_NexusConfig_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_Connect_Lio_intercom_android_nexus_NexusConfig_Z);
            return cb_connect_Lio_intercom_android_nexus_NexusConfig_Z;
        }

        /// <summary>
        /// Serves Java's connect: the boolean arrives as a plain value, while the config reference
        /// is resolved to its managed NexusConfig wrapper.
        /// </summary>
        static void n_Connect_Lio_intercom_android_nexus_NexusConfig_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_config, bool shouldSendPresence)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var config = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusConfig> (native_config, JniHandleOwnership.DoNotTransfer)!;
            __this.Connect (config, shouldSendPresence);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='io.intercom.android.nexus.NexusConfig'] and parameter[2][@type='boolean']]"
        [Register ("connect", "(Lio/intercom/android/nexus/NexusConfig;Z)V", "GetConnect_Lio_intercom_android_nexus_NexusConfig_ZHandler")]
        public virtual unsafe void Connect (global::IO.Intercom.Android.Nexus.NexusConfig? config, bool shouldSendPresence)
        {
            // Calls Java connect with the config and the shouldSendPresence flag.
            const string __id = "connect.(Lio/intercom/android/nexus/NexusConfig;Z)V";
            try {
                // Two slots: the config handle first, then the flag, in the order of the
                // (NexusConfig, boolean) signature in __id; a different order would not match that
                // signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null config becomes a Java null; a non-null one must derive from
                // Java.Lang.Object for the cast to succeed.
                __args [0] = new JniArgumentValue ((config == null) ? IntPtr.Zero : ((global::Java.Lang.Object) config).Handle);
                __args [1] = new JniArgumentValue (shouldSendPresence);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Only config needs keeping alive; the boolean was copied into the argument array
                // by value.
                GC.KeepAlive (config);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of disconnect.
        /// </summary>
        static Delegate? cb_disconnect;
#pragma warning disable 0169
        static Delegate GetDisconnectHandler ()
        {
            if (cb_disconnect == null)
                cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
            return cb_disconnect;
        }

        /// <summary>
        /// Serves Java's disconnect by calling the virtual Disconnect on the managed wrapper.
        /// </summary>
        static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Disconnect ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='disconnect' and count(parameter)=0]"
        [Register ("disconnect", "()V", "GetDisconnectHandler")]
        public virtual unsafe void Disconnect ()
        {
            // Calls Java disconnect with no arguments.
            const string __id = "disconnect.()V";
        
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }


        /// <summary>
        /// Cached delegate for Java calls of fire.
        /// </summary>
        static Delegate? cb_fire_Lio_intercom_android_nexus_NexusEvent_;
#pragma warning disable 0169
        static Delegate GetFire_Lio_intercom_android_nexus_NexusEvent_Handler ()
        {
            if (cb_fire_Lio_intercom_android_nexus_NexusEvent_ == null)
                cb_fire_Lio_intercom_android_nexus_NexusEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Fire_Lio_intercom_android_nexus_NexusEvent_);
            return cb_fire_Lio_intercom_android_nexus_NexusEvent_;
        }

        /// <summary>
        /// Serves Java's fire: resolves the event argument to its NexusEvent wrapper and calls the
        /// virtual Fire.
        /// </summary>
        static void n_Fire_Lio_intercom_android_nexus_NexusEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var e = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
            __this.Fire (e);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='fire' and count(parameter)=1 and parameter[1][@type='io.intercom.android.nexus.NexusEvent']]"
        [Register ("fire", "(Lio/intercom/android/nexus/NexusEvent;)V", "GetFire_Lio_intercom_android_nexus_NexusEvent_Handler")]
        public virtual unsafe void Fire (global::IO.Intercom.Android.Nexus.NexusEvent? e)
        {
            // Passes the event to Java fire; a null e goes across as a Java null, and the event
            // object is kept alive until the call returns.
            const string __id = "fire.(Lio/intercom/android/nexus/NexusEvent;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of localUpdate.
        /// </summary>
        static Delegate? cb_localUpdate_Lio_intercom_android_nexus_NexusEvent_;
#pragma warning disable 0169
        static Delegate GetLocalUpdate_Lio_intercom_android_nexus_NexusEvent_Handler ()
        {
            if (cb_localUpdate_Lio_intercom_android_nexus_NexusEvent_ == null)
                cb_localUpdate_Lio_intercom_android_nexus_NexusEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LocalUpdate_Lio_intercom_android_nexus_NexusEvent_);
            return cb_localUpdate_Lio_intercom_android_nexus_NexusEvent_;
        }

        /// <summary>
        /// Serves Java's localUpdate, resolving the event the same way as the fire handler.
        /// </summary>
        static void n_LocalUpdate_Lio_intercom_android_nexus_NexusEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var e = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (native_e, JniHandleOwnership.DoNotTransfer)!;
            __this.LocalUpdate (e);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='localUpdate' and count(parameter)=1 and parameter[1][@type='io.intercom.android.nexus.NexusEvent']]"
        [Register ("localUpdate", "(Lio/intercom/android/nexus/NexusEvent;)V", "GetLocalUpdate_Lio_intercom_android_nexus_NexusEvent_Handler")]
        public virtual unsafe void LocalUpdate (global::IO.Intercom.Android.Nexus.NexusEvent? e)
        {
            // Passes the event to Java localUpdate with the same marshalling as Fire; the two
            // differ only in the Java method key.
            const string __id = "localUpdate.(Lio/intercom/android/nexus/NexusEvent;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (e);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of removeEventListener.
        /// </summary>
        static Delegate? cb_removeEventListener_Lio_intercom_android_nexus_NexusListener_;
#pragma warning disable 0169
        static Delegate GetRemoveEventListener_Lio_intercom_android_nexus_NexusListener_Handler ()
        {
            if (cb_removeEventListener_Lio_intercom_android_nexus_NexusListener_ == null)
                cb_removeEventListener_Lio_intercom_android_nexus_NexusListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveEventListener_Lio_intercom_android_nexus_NexusListener_);
            return cb_removeEventListener_Lio_intercom_android_nexus_NexusListener_;
        }

        /// <summary>
        /// Serves Java's removeEventListener by resolving both objects and calling the virtual
        /// RemoveEventListener.
        /// </summary>
        static void n_RemoveEventListener_Lio_intercom_android_nexus_NexusListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var listener = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.INexusListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
            __this.RemoveEventListener (listener);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='removeEventListener' and count(parameter)=1 and parameter[1][@type='io.intercom.android.nexus.NexusListener']]"
        [Register ("removeEventListener", "(Lio/intercom/android/nexus/NexusListener;)V", "GetRemoveEventListener_Lio_intercom_android_nexus_NexusListener_Handler")]
        public virtual unsafe void RemoveEventListener (global::IO.Intercom.Android.Nexus.INexusListener? listener)
        {
            // Unregisters a listener through Java removeEventListener; the event remove accessors
            // below call this when their shared implementor is empty.
            const string __id = "removeEventListener.(Lio/intercom/android/nexus/NexusListener;)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                GC.KeepAlive (listener);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of removeTopics.
        /// </summary>
        static Delegate? cb_removeTopics_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetRemoveTopics_Ljava_util_List_Handler ()
        {
            if (cb_removeTopics_Ljava_util_List_ == null)
                cb_removeTopics_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveTopics_Ljava_util_List_);
            return cb_removeTopics_Ljava_util_List_;
        }

        /// <summary>
        /// Serves Java's removeTopics by wrapping the Java list and calling the virtual
        /// RemoveTopics.
        /// </summary>
        static void n_RemoveTopics_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_topicsToRemove)
        {
            var __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var topicsToRemove = global::Android.Runtime.JavaList<string>.FromJniHandle (native_topicsToRemove, JniHandleOwnership.DoNotTransfer)!;
            __this.RemoveTopics (topicsToRemove);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusClient']/method[@name='removeTopics' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
        [Register ("removeTopics", "(Ljava/util/List;)V", "GetRemoveTopics_Ljava_util_List_Handler")]
        public virtual unsafe void RemoveTopics (global::System.Collections.Generic.IList<string>? topicsToRemove)
        {
            // Calls Java removeTopics, converting the list and freeing its local reference as
            // AddTopics does.
            const string __id = "removeTopics.(Ljava/util/List;)V";
            IntPtr native_topicsToRemove = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (topicsToRemove);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_topicsToRemove);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_topicsToRemove);
                GC.KeepAlive (topicsToRemove);
            }
        }

        /// <summary>
        /// Weak reference to the single INexusListenerImplementor shared by all four events below;
        /// being weak, it does not keep the implementor alive by itself, and when it holds no live
        /// implementor the next subscription creates and registers a new one.
        /// </summary>
        WeakReference? weak_implementor_AddEventListener;

        /// <summary>
        /// Each add goes through EventHelper.AddEventHandler, which reuses the implementor in
        /// weak_implementor_AddEventListener or creates one with __CreateINexusListenerImplementor
        /// and registers it with AddEventListener, then attaches the handler to NotifyEventHandler.
        /// </summary>
        public event EventHandler<global::IO.Intercom.Android.Nexus.NotifyEventEventArgs> NotifyEvent {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        __CreateINexusListenerImplementor,
                        AddEventListener,
                        __h => __h.NotifyEventHandler += value);
            }
            // Detaches the handler, then unregisters the implementor with RemoveEventListener only
            // if __IsEmpty returns true for it, after which the weak reference no longer holds it.
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        global::IO.Intercom.Android.Nexus.INexusListenerImplementor.__IsEmpty,
                        v => RemoveEventListener (v),
                        __h => __h.NotifyEventHandler -= value);
            }
        }

        /// <summary>
        /// Example: if ConnectEvent is the first subscription, it creates and registers the
        /// implementor; a later ConnectFailed subscription finds it through the weak reference and
        /// only adds to OnConnectFailedHandler, so AddEventListener runs once.
        /// </summary>
        public event EventHandler ConnectEvent {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        __CreateINexusListenerImplementor,
                        AddEventListener,
                        __h => __h.OnConnectHandler += value);
            }
            // Same removal path as NotifyEvent, acting on OnConnectHandler.
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        global::IO.Intercom.Android.Nexus.INexusListenerImplementor.__IsEmpty,
                        v => RemoveEventListener (v),
                        __h => __h.OnConnectHandler -= value);
            }
        }

        /// <summary>
        /// Attaches to OnConnectFailedHandler on the shared implementor; whichever of the four
        /// events is subscribed first registers that implementor with Java.
        /// </summary>
        public event EventHandler ConnectFailed {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        __CreateINexusListenerImplementor,
                        AddEventListener,
                        __h => __h.OnConnectFailedHandler += value);
            }
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        global::IO.Intercom.Android.Nexus.INexusListenerImplementor.__IsEmpty,
                        v => RemoveEventListener (v),
                        __h => __h.OnConnectFailedHandler -= value);
            }
        }

        /// <summary>
        /// Attaches to OnShutdownHandler on the shared implementor.
        /// </summary>
        public event EventHandler Shutdown {
            add {
                global::Java.Interop.EventHelper.AddEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        __CreateINexusListenerImplementor,
                        AddEventListener,
                        __h => __h.OnShutdownHandler += value);
            }
            // Unregisters through RemoveEventListener only when __IsEmpty returns true after this
            // handler is detached; otherwise the implementor stays registered for its remaining
            // handlers.
            remove {
                global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Intercom.Android.Nexus.INexusListener, global::IO.Intercom.Android.Nexus.INexusListenerImplementor>(
                        ref weak_implementor_AddEventListener,
                        global::IO.Intercom.Android.Nexus.INexusListenerImplementor.__IsEmpty,
                        v => RemoveEventListener (v),
                        __h => __h.OnShutdownHandler -= value);
            }
        }

        /// <summary>
        /// Factory that EventHelper calls when no live implementor exists; it passes this client to
        /// the new implementor's constructor.
        /// </summary>
        global::IO.Intercom.Android.Nexus.INexusListenerImplementor __CreateINexusListenerImplementor ()
        {
            return new global::IO.Intercom.Android.Nexus.INexusListenerImplementor (this);
        }
}
}
