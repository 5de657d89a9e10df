/*
 * Wraps the Java class org.tensorflow.lite.support.model.Model and its nested Builder, Device
 * enum, Options and Options.Builder as managed peers that forward each call over JNI. Each
 * outbound call finds a Java member by a "name.signature" id through the type's static _members
 * table. Arguments are packed into a stack-allocated JniArgumentValue block, and the returned
 * local reference is wrapped with TransferLocalRef so the managed object takes it over. For each
 * virtual member, a cached delegate and a static n_ method carry calls the other way, from Java
 * into a managed override. Model's only constructor wraps an existing handle, so managed code gets
 * a Model from a CreateModel overload or from Model.Builder.Build, optionally configured with
 * Options built by Options.Builder.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Org.Tensorflow.Lite.Support.Model
{
    /// <summary>
    /// Managed peer for the Java Model class. DoNotGenerateAcw marks that the Java class already
    /// exists, so no Java wrapper class is created for this type.
    /// </summary>
    [Register("org/tensorflow/lite/support/model/Model", DoNotGenerateAcw = true)]
    public class Model : Java.Lang.Object
    {
        /// <summary>
        /// JNI class handle of the Java Model class, taken from _members. The `new` hides the base
        /// class's own class_ref.
        /// </summary>
        internal new static nint class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Exposes the per-type member table so the base Java.Lang.Object machinery resolves
        /// methods and fields on the Model class rather than on java.lang.Object.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Java class handle the base class uses as this peer's binding boundary. It is the same
        /// handle that class_ref returns.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override nint ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type paired with ThresholdClass, read from _members, which was built with
        /// typeof(Model).
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference. The transfer value says whether the wrapper takes over
        /// and later releases the given reference, or only borrows it. It is used when a Java call
        /// hands back a Model.
        /// </summary>
        protected Model (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Delegate for n_GetData, created on first request and then reused for every later
        /// request.
        /// </summary>
        static Delegate cb_getData;
#pragma warning disable 0169
        /// <summary>
        /// Named as the third argument of getData's Register attribute; the runtime asks it for the
        /// native callback when Java invokes getData on an instance whose managed type overrides
        /// Data. The null check means only the first caller creates the delegate.
        /// </summary>
        static Delegate GetGetDataHandler ()
        {
            if (cb_getData == null)
                cb_getData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetData);
            return cb_getData;
        }

        /// <summary>
        /// Java-to-managed entry for getData. It resolves the managed peer for native__this without
        /// taking ownership, because the handle belongs to the JNI caller. It then reads the
        /// possibly overridden Data property and returns it as a new local reference that the Java
        /// side owns.
        /// </summary>
        static IntPtr n_GetData (IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Data);
        }
#pragma warning restore 0169

        /// <summary>
        /// Reads the model's buffer by calling getData on the Java object. Each read makes a fresh
        /// JNI call and wraps the result; nothing is cached on the managed side.
        /// </summary>
        public virtual unsafe Java.Nio.MappedByteBuffer Data {
            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='getData' and count(parameter)=0]"
            [Register ("getData", "()Ljava/nio/MappedByteBuffer;", "GetGetDataHandler")]
            get {
                // The id joins the Java method name and its JNI signature with a dot. _members
                // resolves the method from this text, so it must match the Java declaration
                // exactly.
                const string __id = "getData.()Ljava/nio/MappedByteBuffer;";
                // Virtual dispatch on the Java object. Null stands for an empty argument list.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef hands the local reference to the wrapper, which releases it. A
                // null Java result gives null.
                return GetObject<Java.Nio.MappedByteBuffer>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for n_GetPath, created on first request by GetGetPathHandler.
        /// </summary>
        static Delegate cb_getPath;
#pragma warning disable 0169
        static Delegate GetGetPathHandler ()
        {
            if (cb_getPath == null)
                cb_getPath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPath);
            return cb_getPath;
        }

        /// <summary>
        /// Java-to-managed entry for getPath. The managed string from Path is turned into a new
        /// Java string local reference for the caller.
        /// </summary>
        static IntPtr n_GetPath (IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.Path);
        }
#pragma warning restore 0169

        /// <summary>
        /// Asks the Java object for its path with getPath and converts the Java string into a
        /// managed string.
        /// </summary>
        public virtual unsafe string Path {
            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='getPath' and count(parameter)=0]"
            [Register ("getPath", "()Ljava/lang/String;", "GetGetPathHandler")]
            get {
                const string __id = "getPath.()Ljava/lang/String;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // GetString copies the characters into a managed string and, because of
                // TransferLocalRef, deletes the local reference. A Java null becomes a managed
                // null.
                return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for n_Close, built once by GetCloseHandler.
        /// </summary>
        static Delegate cb_close;
#pragma warning disable 0169
        static Delegate GetCloseHandler ()
        {
            if (cb_close == null)
                cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
            return cb_close;
        }

        /// <summary>
        /// Java-to-managed entry for close. Through it, a managed override of Close also runs when
        /// Java code calls close on this object.
        /// </summary>
        static void n_Close (IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Close ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='close' and count(parameter)=0]"
        [Register ("close", "()V", "GetCloseHandler")]
        public virtual unsafe void Close ()
        {
            // Calls close on the Java object through virtual dispatch. It does not dispose the
            // managed peer, so disposing the wrapper remains a separate step.
            const string __id = "close.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='createModel' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [Register ("createModel", "(Landroid/content/Context;Ljava/lang/String;)Lorg/tensorflow/lite/support/model/Model;", "")]
        public static unsafe Model? CreateModel (global::Android.Content.Context? context, string? modelPath)
        {
            // Static factory taking a Context and a path. The path is first turned into a Java
            // string local reference, which this method owns and must free.
            IntPtr native_modelPath = JNIEnv.NewString (modelPath);
            try {
                // stackalloc keeps the two-slot argument block on the stack, so it needs no
                // freeing and lives only for this call.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null context is passed as a zero handle, which Java sees as null. Otherwise
                // the peer's existing handle is passed as is.
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (native_modelPath);
                // Static call on the Java Model class, matched by its full signature. It returns a
                // new Model local reference.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("createModel.(Landroid/content/Context;Ljava/lang/String;)Lorg/tensorflow/lite/support/model/Model;", __args);
                // GetObject wraps the returned reference as a Model peer and takes over the local
                // ref. A null Java result yields null.
                return GetObject<Model> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Runs whether or not the call threw, so the Java string's local reference is
                // always released. JNI local references are limited in number, so leaking them in
                // a loop would eventually overflow the table.
                JNIEnv.DeleteLocalRef (native_modelPath);
                // Keeps context reachable until after the JNI call. Without it, the collector
                // could finalize the peer and release its handle while Java is still using it.
                GC.KeepAlive (context);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='createModel' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.tensorflow.lite.support.model.Model.Options']]"
        [Register ("createModel", "(Landroid/content/Context;Ljava/lang/String;Lorg/tensorflow/lite/support/model/Model$Options;)Lorg/tensorflow/lite/support/model/Model;", "")]
        public static unsafe Model? CreateModel (global::Android.Content.Context? context, string? modelPath, Model.Options? options)
        {
            // Same as the two-argument overload, but also passes an Options object in the third
            // slot.
            IntPtr native_modelPath = JNIEnv.NewString (modelPath);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (native_modelPath);
                // A null options is sent as a Java null, just as a null context is.
                __args [2] = new JniArgumentValue (options == null ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("createModel.(Landroid/content/Context;Ljava/lang/String;Lorg/tensorflow/lite/support/model/Model$Options;)Lorg/tensorflow/lite/support/model/Model;", __args);
                return GetObject<Model> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_modelPath);
                GC.KeepAlive (context);
                // Both reference arguments are kept alive until the call returns, for the same
                // reason as in the two-argument overload.
                GC.KeepAlive (options);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='createModel' and count(parameter)=3 and parameter[1][@type='java.nio.MappedByteBuffer'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.tensorflow.lite.support.model.Model.Options']]"
        [Register ("createModel", "(Ljava/nio/MappedByteBuffer;Ljava/lang/String;Lorg/tensorflow/lite/support/model/Model$Options;)Lorg/tensorflow/lite/support/model/Model;", "")]
        public static unsafe Model? CreateModel (Java.Nio.MappedByteBuffer? byteModel, string? modelPath, Model.Options? options)
        {
            // Overload that starts from an already mapped buffer instead of a Context. modelPath
            // is still sent as a Java string and freed in the finally block.
            IntPtr native_modelPath = JNIEnv.NewString (modelPath);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                // The buffer is passed by handle, so the Java side receives the same
                // MappedByteBuffer object, not a copy of its bytes.
                __args [0] = new JniArgumentValue (byteModel == null ? IntPtr.Zero : ((global::Java.Lang.Object) byteModel).Handle);
                __args [1] = new JniArgumentValue (native_modelPath);
                __args [2] = new JniArgumentValue (options == null ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("createModel.(Ljava/nio/MappedByteBuffer;Ljava/lang/String;Lorg/tensorflow/lite/support/model/Model$Options;)Lorg/tensorflow/lite/support/model/Model;", __args);
                return GetObject<Model> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef (native_modelPath);
                // The buffer peer must stay reachable for the whole call, because only its handle
                // was passed.
                GC.KeepAlive (byteModel);
                GC.KeepAlive (options);
            }
        }

        /// <summary>
        /// Delegate for n_GetInputTensor_I, created on first request and then reused.
        /// </summary>
        static Delegate cb_getInputTensor_I;
#pragma warning disable 0169
        static Delegate GetGetInputTensor_IHandler ()
        {
            if (cb_getInputTensor_I == null)
                cb_getInputTensor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetInputTensor_I);
            return cb_getInputTensor_I;
        }

        /// <summary>
        /// Java-to-managed entry for getInputTensor. The int index arrives as a plain JNI int, the
        /// managed override picks the tensor, and the result goes back to Java as a new local
        /// reference.
        /// </summary>
        static IntPtr n_GetInputTensor_I (IntPtr jnienv, IntPtr native__this, int inputIndex)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.GetInputTensor (inputIndex));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='getInputTensor' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("getInputTensor", "(I)Lorg/tensorflow/lite/Tensor;", "GetGetInputTensor_IHandler")]
        public virtual unsafe global::Xamarin.TensorFlow.Lite.Tensor? GetInputTensor (int inputIndex)
        {
            // Fetches the Java Tensor at inputIndex. No range check is done here; the index is
            // passed through unchanged.
            const string __id = "getInputTensor.(I)Lorg/tensorflow/lite/Tensor;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A primitive int is stored directly in the argument slot. No local reference is
            // created, so nothing needs freeing and no try/finally is needed.
            __args [0] = new JniArgumentValue (inputIndex);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            // The result is wrapped as the Tensor type from the Xamarin.TensorFlow.Lite namespace,
            // matching the Java return type org/tensorflow/lite/Tensor.
            return GetObject<global::Xamarin.TensorFlow.Lite.Tensor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for n_GetOutputTensor_I, created on first request and then reused.
        /// </summary>
        static Delegate cb_getOutputTensor_I;
#pragma warning disable 0169
        static Delegate GetGetOutputTensor_IHandler ()
        {
            if (cb_getOutputTensor_I == null)
                cb_getOutputTensor_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetOutputTensor_I);
            return cb_getOutputTensor_I;
        }

        /// <summary>
        /// Mirror of n_GetInputTensor_I for output tensors. It borrows the Java this handle and
        /// returns a fresh local reference.
        /// </summary>
        static IntPtr n_GetOutputTensor_I (IntPtr jnienv, IntPtr native__this, int outputIndex)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.GetOutputTensor (outputIndex));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='getOutputTensor' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("getOutputTensor", "(I)Lorg/tensorflow/lite/Tensor;", "GetGetOutputTensor_IHandler")]
        public virtual unsafe global::Xamarin.TensorFlow.Lite.Tensor? GetOutputTensor (int outputIndex)
        {
            // Same call shape as GetInputTensor, but invokes getOutputTensor. Again, the index is
            // not checked here.
            const string __id = "getOutputTensor.(I)Lorg/tensorflow/lite/Tensor;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (outputIndex);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            return GetObject<global::Xamarin.TensorFlow.Lite.Tensor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate for n_GetOutputTensorShape_I, built once and then reused.
        /// </summary>
        static Delegate cb_getOutputTensorShape_I;
#pragma warning disable 0169
        static Delegate GetGetOutputTensorShape_IHandler ()
        {
            if (cb_getOutputTensorShape_I == null)
                cb_getOutputTensorShape_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetOutputTensorShape_I);
            return cb_getOutputTensorShape_I;
        }

        /// <summary>
        /// Java-to-managed entry for getOutputTensorShape. NewArray builds a fresh Java int[] from
        /// the managed array, so the Java caller gets a copy.
        /// </summary>
        static IntPtr n_GetOutputTensorShape_I (IntPtr jnienv, IntPtr native__this, int outputIndex)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray (__this.GetOutputTensorShape (outputIndex));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='getOutputTensorShape' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("getOutputTensorShape", "(I)[I", "GetGetOutputTensorShape_IHandler")]
        public virtual unsafe int[]? GetOutputTensorShape (int outputIndex)
        {
            // Returns the dimensions of the output tensor at outputIndex as an int array, read
            // through getOutputTensorShape.
            const string __id = "getOutputTensorShape.(I)[I";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (outputIndex);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
            // GetArray copies the Java int[] into a new managed int[] and releases the local
            // reference, so changing the returned array does not touch the Java side. For example,
            // a Java shape {1, 10} arrives as a managed int[2] holding 1 and 10.
            return (int[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (int));
        }

        /// <summary>
        /// Delegate for the run callback. Its delegate type takes the env, this and two object
        /// handles, and returns nothing.
        /// </summary>
        static Delegate cb_run_arrayLjava_lang_Object_Ljava_util_Map_;
#pragma warning disable 0169
        static Delegate GetRun_arrayLjava_lang_Object_Ljava_util_Map_Handler ()
        {
            if (cb_run_arrayLjava_lang_Object_Ljava_util_Map_ == null)
                cb_run_arrayLjava_lang_Object_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Run_arrayLjava_lang_Object_Ljava_util_Map_);
            return cb_run_arrayLjava_lang_Object_Ljava_util_Map_;
        }

        /// <summary>
        /// Java-to-managed entry for run. All incoming handles are borrowed with DoNotTransfer
        /// because they belong to the Java caller.
        /// </summary>
        static void n_Run_arrayLjava_lang_Object_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_inputs, IntPtr native_outputs)
        {
            var __this = GetObject<Model> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Copies the Java Object[] into a managed array of peers, so the managed Run works on
            // a separate array.
            var __inputs = (Java.Lang.Object[]?) JNIEnv.GetArray (native_inputs, JniHandleOwnership.DoNotTransfer, typeof (Java.Lang.Object));
            // Wraps the Java Map as a JavaDictionary keyed by Java Integer, matching the managed
            // Run parameter.
            var __outputs = global::Android.Runtime.JavaDictionary<Java.Lang.Integer, Java.Lang.Object>.FromJniHandle (native_outputs, JniHandleOwnership.DoNotTransfer);
            // The null-forgiving operators only silence nullable warnings. A null from Java still
            // reaches Run as null.
            __this.Run (__inputs!, __outputs!);
            // Because the managed Run got a copy, elements it stored into that array are written
            // back into the Java array so the Java caller sees them. A null array has nothing to
            // copy.
            if (__inputs != null) {
                JNIEnv.CopyArray (__inputs, native_inputs);
            }
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model']/method[@name='run' and count(parameter)=2 and parameter[1][@type='java.lang.Object[]'] and parameter[2][@type='java.util.Map&lt;java.lang.Integer, java.lang.Object&gt;']]"
        [Register ("run", "([Ljava/lang/Object;Ljava/util/Map;)V", "GetRun_arrayLjava_lang_Object_Ljava_util_Map_Handler")]
        public virtual unsafe void Run (Java.Lang.Object[] inputs, IDictionary<Java.Lang.Integer, Java.Lang.Object> outputs)
        {
            // Runs the model: inputs go to Java as an Object[], and outputs go as a java.util.Map
            // keyed by Integer.
            const string __id = "run.([Ljava/lang/Object;Ljava/util/Map;)V";
            // NewArray builds a new Java array holding each element's handle. The array is a new
            // local reference owned by this method.
            IntPtr native_inputs = JNIEnv.NewArray (inputs);
            // Gets a Java Map local reference for the dictionary; it is released in the finally
            // block.
            IntPtr native_outputs = global::Android.Runtime.JavaDictionary<Java.Lang.Integer, Java.Lang.Object>.ToLocalJniHandle (outputs);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_inputs);
                __args [1] = new JniArgumentValue (native_outputs);
                // Blocking JNI call. An exception thrown in Java reaches the caller after the
                // finally block has cleaned up.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Guarded because a null inputs array has nothing to copy back or release.
                if (inputs != null) {
                    // Copies elements from the Java array back into the managed array, so any
                    // slots the Java side replaced show up in inputs. This must come before
                    // DeleteLocalRef, after which the handle can no longer be used.
                    JNIEnv.CopyArray (native_inputs, inputs);
                    JNIEnv.DeleteLocalRef (native_inputs);
                }
                // The output map's local reference is released after the call; this method copies
                // back only the inputs array.
                JNIEnv.DeleteLocalRef (native_outputs);
                // Keeps both argument objects reachable until the JNI call has returned.
                GC.KeepAlive (inputs);
                GC.KeepAlive (outputs);
            }
        }

        /// <summary>
        /// Per-class member table bound to the Java Model class and typeof(Model). Every JNI lookup
        /// in Model goes through it. Being static readonly, it is created once when the type
        /// initializes.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/model/Model", typeof (Model));
        /// <summary>
        /// Managed peer for Model$Builder, marked Obsolete so that using it raises a compiler
        /// warning. Its setters return a Builder, which lets calls be chained before Build.
        /// </summary>
        [Register ("org/tensorflow/lite/support/model/Model$Builder", DoNotGenerateAcw=true)]
        [Obsolete ("This class is obsoleted in this android platform")]
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Class handle for Model$Builder. Inside this nested class, _members refers to the
            /// Builder's own table, not Model's.
            /// </summary>
            internal new static nint class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override nint ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Wraps an existing Java Builder reference under the given ownership rule.
            /// </summary>
            protected Builder (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            /// <summary>
            /// Creates a new Java Builder from a Context and a model path.
            /// </summary>
            [Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
            public unsafe Builder (global::Android.Content.Context? context, string? modelPath) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // The base constructor leaves the handle zero. A handle is already set only when
                // the runtime is building this peer for an existing Java object, and then no
                // second Java object may be created.
                if (Handle != IntPtr.Zero)
                    return;

                IntPtr native_modelPath = JNIEnv.NewString (modelPath);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                    __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                    __args [1] = new JniArgumentValue (native_modelPath);
                    const string __id = "(Landroid/content/Context;Ljava/lang/String;)V";
                    // Passes the runtime type, so that the Java object created matches a managed
                    // subclass when there is one.
                    var __v = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
                    // SetHandle must run before FinishCreateInstance, so that the peer owns its
                    // handle by the time the Java constructor finishes.
                    SetHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
                } finally {
                    // Frees the path string even if construction throws, and keeps context alive
                    // until the constructor call is done.
                    JNIEnv.DeleteLocalRef (native_modelPath);
                    GC.KeepAlive (context);
                }
            }

            /// <summary>
            /// Delegate for n_Build, created on first request and then reused.
            /// </summary>
            static Delegate cb_build;
#pragma warning disable 0169
            static Delegate GetBuildHandler ()
            {
                if (cb_build == null)
                    cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
                return cb_build;
            }

            /// <summary>
            /// Java-to-managed entry for build. The Model produced by the managed Build goes back
            /// as a new local reference.
            /// </summary>
            static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
            {
                var __this = GetObject<Model.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle (__this.Build ());
            }
#pragma warning restore 0169

            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Builder']/method[@name='build' and count(parameter)=0]"
            [Register ("build", "()Lorg/tensorflow/lite/support/model/Model;", "GetBuildHandler")]
            public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model? Build ()
            {
                // Calls build on the Java builder and wraps the resulting Model; a null result
                // gives null.
                const string __id = "build.()Lorg/tensorflow/lite/support/model/Model;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Delegate for the setDevice callback, built once and then reused.
            /// </summary>
            static Delegate cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_;
#pragma warning disable 0169
            static Delegate GetSetDevice_Lorg_tensorflow_lite_support_model_Model_Device_Handler ()
            {
                if (cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_ == null)
                    cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetDevice_Lorg_tensorflow_lite_support_model_Model_Device_);
                return cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_;
            }

            /// <summary>
            /// Java-to-managed entry for setDevice. It returns the Builder from the managed
            /// SetDevice as a new local reference, which keeps chaining possible from Java.
            /// </summary>
            static IntPtr n_SetDevice_Lorg_tensorflow_lite_support_model_Model_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_device)
            {
                var __this = GetObject<Model.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // The device handle is borrowed from Java, hence DoNotTransfer. A zero handle
                // gives a null device.
                var device = GetObject<Model.Device> (native_device, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle (__this.SetDevice (device));
            }
#pragma warning restore 0169

            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Builder']/method[@name='setDevice' and count(parameter)=1 and parameter[1][@type='org.tensorflow.lite.support.model.Model.Device']]"
            [Register ("setDevice", "(Lorg/tensorflow/lite/support/model/Model$Device;)Lorg/tensorflow/lite/support/model/Model$Builder;", "GetSetDevice_Lorg_tensorflow_lite_support_model_Model_Device_Handler")]
            public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model.Builder? SetDevice (global::Org.Tensorflow.Lite.Support.Model.Model.Device? device)
            {
                // Passes a Device enum constant by handle; null is sent as a Java null.
                try {
                    const string __id = "setDevice.(Lorg/tensorflow/lite/support/model/Model$Device;)Lorg/tensorflow/lite/support/model/Model$Builder;";
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                    return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                    // Keeps the device peer alive until the JNI call has returned.
                    GC.KeepAlive (device);
                }
            }

            /// <summary>
            /// Delegate for the setNumThreads callback, built once and then reused.
            /// </summary>
            static Delegate cb_setNumThreads_I;
#pragma warning disable 0169
            static Delegate GetSetNumThreads_IHandler ()
            {
                if (cb_setNumThreads_I == null)
                    cb_setNumThreads_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetNumThreads_I);
                return cb_setNumThreads_I;
            }

            /// <summary>
            /// Java-to-managed entry for setNumThreads. It returns whatever Builder the managed
            /// override produces.
            /// </summary>
            static IntPtr n_SetNumThreads_I (IntPtr jnienv, IntPtr native__this, int numThreads)
            {
                var __this = GetObject<Model.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle (__this.SetNumThreads (numThreads));
            }
#pragma warning restore 0169

            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Builder']/method[@name='setNumThreads' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("setNumThreads", "(I)Lorg/tensorflow/lite/support/model/Model$Builder;", "GetSetNumThreads_IHandler")]
            public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model.Builder? SetNumThreads (int numThreads)
            {
                // Passes the thread count as a raw int with no managed check. Any value, including
                // zero or a negative one, goes to Java as is.
                const string __id = "setNumThreads.(I)Lorg/tensorflow/lite/support/model/Model$Builder;";
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (numThreads);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// The Builder's own member table, bound to Model$Builder. Inside this class it shadows
            /// the outer Model table.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/model/Model$Builder", typeof (Model.Builder));
        }


        /// <summary>
        /// Managed peer for the Java enum Model$Device. It is sealed, since Java enums cannot be
        /// extended.
        /// </summary>
        [Register ("org/tensorflow/lite/support/model/Model$Device", DoNotGenerateAcw=true)]
        public sealed class Device : Java.Lang.Enum
        {

            /// <summary>
            /// Member table for Model$Device, used by the static field reads and by valueOf and
            /// values.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/model/Model$Device", typeof (Model.Device));

            internal new static nint class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override nint ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// The constructor is internal, so code outside this assembly cannot construct a Device
            /// directly. Constants come from Cpu, Gpu, Nnapi, ValueOf or Values.
            /// </summary>
            internal Device(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

            /// <summary>
            /// Reads the static field CPU from the Java enum on every access; nothing is cached on
            /// the managed side.
            /// </summary>
            [Register ("CPU")]
            public static Org.Tensorflow.Lite.Support.Model.Model.Device Cpu {
                // GetObjectValue returns a local reference, and the wrapper takes it over through
                // TransferLocalRef.
                get { return GetObject<Org.Tensorflow.Lite.Support.Model.Model.Device> (_members.StaticFields.GetObjectValue ("CPU.Lorg/tensorflow/lite/support/model/Model$Device;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            /// <summary>
            /// Reads the GPU constant the same way, with a fresh JNI field read on each access.
            /// </summary>
            [Register ("GPU")]
            public static Org.Tensorflow.Lite.Support.Model.Model.Device Gpu {
                get { return GetObject<Org.Tensorflow.Lite.Support.Model.Model.Device> (_members.StaticFields.GetObjectValue ("GPU.Lorg/tensorflow/lite/support/model/Model$Device;").Handle, JniHandleOwnership.TransferLocalRef); }
            }
            /// <summary>
            /// Reads the NNAPI constant the same way as Cpu and Gpu.
            /// </summary>
            [Register ("NNAPI")]
            public static Org.Tensorflow.Lite.Support.Model.Model.Device Nnapi {
                get { return GetObject<Org.Tensorflow.Lite.Support.Model.Model.Device> (_members.StaticFields.GetObjectValue ("NNAPI.Lorg/tensorflow/lite/support/model/Model$Device;").Handle, JniHandleOwnership.TransferLocalRef); }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Device']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register ("valueOf", "(Ljava/lang/String;)Lorg/tensorflow/lite/support/model/Model$Device;", "")]
            public static unsafe Org.Tensorflow.Lite.Support.Model.Model.Device ValueOf (string? name)
            {
                // Looks up a constant by its Java name; for example, "GPU" gives the same Java
                // constant as Gpu. Under Java enum rules, a name that matches no constant raises
                // IllegalArgumentException, which reaches managed code as a Java exception.
                IntPtr native_name = JNIEnv.NewString (name);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_name);
                    var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/tensorflow/lite/support/model/Model$Device;", __args);
                    return GetObject<Org.Tensorflow.Lite.Support.Model.Model.Device> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                    // Releases the name string even when the lookup throws.
                    JNIEnv.DeleteLocalRef (native_name);
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Device']/method[@name='values' and count(parameter)=0]"
            [Register ("values", "()[Lorg/tensorflow/lite/support/model/Model$Device;", "")]
            public static unsafe Org.Tensorflow.Lite.Support.Model.Model.Device[] Values ()
            {
                // Calls the enum's static values(). The Java array is copied into a managed Device
                // array, and the local reference is released by TransferLocalRef.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lorg/tensorflow/lite/support/model/Model$Device;", null);
                return (Org.Tensorflow.Lite.Support.Model.Model.Device[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (Org.Tensorflow.Lite.Support.Model.Model.Device));
            }
        }

        /// <summary>
        /// Managed peer for Model$Options, the settings object that the three-argument CreateModel
        /// overloads accept.
        /// </summary>
        [Register ("org/tensorflow/lite/support/model/Model$Options", DoNotGenerateAcw=true)]
        public class Options : Java.Lang.Object
        {
            /// <summary>
            /// Member table bound to Model$Options and typeof(Model.Options).
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/model/Model$Options", typeof (Model.Options));

            internal new static nint class_ref {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override nint ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            [EditorBrowsable (EditorBrowsableState.Never)]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Only wraps existing handles. Options has no public constructor, so a managed Options
            /// comes from Options.Builder.Build.
            /// </summary>
            protected Options(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
            /// <summary>
            /// Managed peer for Model$Options$Builder. It has the same Build, SetDevice and
            /// SetNumThreads shape as Model.Builder, but produces Options instead of a Model.
            /// </summary>
            [Register ("org/tensorflow/lite/support/model/Model$Options$Builder", DoNotGenerateAcw=true)]
            public class Builder : Java.Lang.Object
            {
                /// <summary>
                /// Member table bound to Model$Options$Builder. It shadows both outer tables inside
                /// this class.
                /// </summary>
                static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/model/Model$Options$Builder", typeof (Model.Options.Builder));

                internal new static nint class_ref {
                    get { return _members.JniPeerType.PeerReference.Handle; }
                }

                [DebuggerBrowsable (DebuggerBrowsableState.Never)]
                [EditorBrowsable (EditorBrowsableState.Never)]
                public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                    get { return _members; }
                }

                [DebuggerBrowsable (DebuggerBrowsableState.Never)]
                [EditorBrowsable (EditorBrowsableState.Never)]
                protected override nint ThresholdClass {
                    get { return _members.JniPeerType.PeerReference.Handle; }
                }

                [DebuggerBrowsable (DebuggerBrowsableState.Never)]
                [EditorBrowsable (EditorBrowsableState.Never)]
                protected override global::System.Type ThresholdType {
                    get { return _members.ManagedPeerType; }
                }

                /// <summary>
                /// Wraps an existing Java Options builder reference.
                /// </summary>
                protected Builder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
            
                // Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Options.Builder']/constructor[@name='Model.Options.Builder' and count(parameter)=0]"
                [Register (".ctor", "()V", "")]
                public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
                {
                    // Same guard as in Model.Builder's constructor: creation is skipped when the
                    // peer already has a Java object.
                    if (Handle != IntPtr.Zero)
                        return;

                    const string __id = "()V";
                    // The Java constructor "()V" takes no arguments, so null is passed for the
                    // argument block and there is no local reference to release.
                    var __v = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), null);
                    SetHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (__id, this, null);
                }
            
                /// <summary>
                /// Delegate for this builder's n_Build, separate from Model.Builder's own cached
                /// delegate.
                /// </summary>
                static Delegate cb_build;
#pragma warning disable 0169
                static Delegate GetBuildHandler ()
                {
                    if (cb_build == null)
                        cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
                    return cb_build;
                }

                /// <summary>
                /// Java-to-managed entry for build on the Options builder. It returns the Options
                /// from the managed Build as a new local reference.
                /// </summary>
                static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
                {
                    var __this = GetObject<Model.Options.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                    return JNIEnv.ToLocalJniHandle (__this.Build ());
                }
#pragma warning restore 0169
            
                // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Options.Builder']/method[@name='build' and count(parameter)=0]"
                [Register ("build", "()Lorg/tensorflow/lite/support/model/Model$Options;", "GetBuildHandler")]
                public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model.Options? Build ()
                {
                    // Calls build on the Java Options builder and wraps the result as an Options
                    // peer, ready to pass to CreateModel.
                    const string __id = "build.()Lorg/tensorflow/lite/support/model/Model$Options;";
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model.Options> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }

                /// <summary>
                /// Delegate for the setDevice callback of the Options builder, built once and then
                /// reused.
                /// </summary>
                static Delegate cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_;
#pragma warning disable 0169
                static Delegate GetSetDevice_Lorg_tensorflow_lite_support_model_Model_Device_Handler ()
                {
                    if (cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_ == null)
                        cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetDevice_Lorg_tensorflow_lite_support_model_Model_Device_);
                    return cb_setDevice_Lorg_tensorflow_lite_support_model_Model_Device_;
                }

                /// <summary>
                /// Mirror of Model.Builder's setDevice entry. It borrows both handles and returns
                /// the managed result as a new local reference.
                /// </summary>
                static IntPtr n_SetDevice_Lorg_tensorflow_lite_support_model_Model_Device_ (IntPtr jnienv, IntPtr native__this, IntPtr native_device)
                {
                    var __this = GetObject<Model.Options.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                    var device = GetObject<Model.Device> (native_device, JniHandleOwnership.DoNotTransfer);
                    return JNIEnv.ToLocalJniHandle (__this.SetDevice (device));
                }
#pragma warning restore 0169
            
                // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Options.Builder']/method[@name='setDevice' and count(parameter)=1 and parameter[1][@type='org.tensorflow.lite.support.model.Model.Device']]"
                [Register ("setDevice", "(Lorg/tensorflow/lite/support/model/Model$Device;)Lorg/tensorflow/lite/support/model/Model$Options$Builder;", "GetSetDevice_Lorg_tensorflow_lite_support_model_Model_Device_Handler")]
                public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model.Options.Builder? SetDevice (global::Org.Tensorflow.Lite.Support.Model.Model.Device? device)
                {
                    // Same as Model.Builder.SetDevice, but the returned peer is an Options.Builder
                    // for further chaining.
                    try {
                        const string __id = "setDevice.(Lorg/tensorflow/lite/support/model/Model$Device;)Lorg/tensorflow/lite/support/model/Model$Options$Builder;";
                        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                        __args [0] = new JniArgumentValue (device == null ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                        return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model.Options.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                    } finally {
                        // Keeps the device peer reachable until the JNI call completes.
                        GC.KeepAlive (device);
                    }
                }

                /// <summary>
                /// Delegate for the setNumThreads callback of the Options builder, built once and
                /// then reused.
                /// </summary>
                static Delegate cb_setNumThreads_I;
#pragma warning disable 0169
                static Delegate GetSetNumThreads_IHandler ()
                {
                    if (cb_setNumThreads_I == null)
                        cb_setNumThreads_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetNumThreads_I);
                    return cb_setNumThreads_I;
                }

                /// <summary>
                /// Java-to-managed entry for setNumThreads on the Options builder, returning the
                /// managed result as a new local reference.
                /// </summary>
                static IntPtr n_SetNumThreads_I (IntPtr jnienv, IntPtr native__this, int numThreads)
                {
                    var __this = GetObject<Model.Options.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                    return JNIEnv.ToLocalJniHandle (__this.SetNumThreads (numThreads));
                }
#pragma warning restore 0169
            
                // Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.model']/class[@name='Model.Options.Builder']/method[@name='setNumThreads' and count(parameter)=1 and parameter[1][@type='int']]"
                [Register ("setNumThreads", "(I)Lorg/tensorflow/lite/support/model/Model$Options$Builder;", "GetSetNumThreads_IHandler")]
                public virtual unsafe global::Org.Tensorflow.Lite.Support.Model.Model.Options.Builder? SetNumThreads (int numThreads)
                {
                    // Passes the thread count unchanged, with no managed check; any validation
                    // happens only on the Java side.
                    const string __id = "setNumThreads.(I)Lorg/tensorflow/lite/support/model/Model$Options$Builder;";
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (numThreads);
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                    return GetObject<global::Org.Tensorflow.Lite.Support.Model.Model.Options.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            
            }
        
        }
    
    }
}
