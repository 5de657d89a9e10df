/*
 * Exposes a Java image-processing class and its nested builder to .NET through JNI, so managed
 * code can call the Java methods and Java can reach managed overrides. Each public virtual method
 * packs its arguments into a stack-allocated JNI argument array, calls the Java method by its
 * name-and-signature string through the shared peer-members table, and wraps the returned local
 * reference as a managed peer. For each such method there is a static handler getter, named in its
 * Register attribute, that creates and caches a delegate to a static n_ callback. That callback
 * turns the JNI handles back into managed objects and calls the virtual method, so a managed
 * subclass override runs when Java invokes the method. A processor is obtained by creating a
 * Builder, calling Add for each operator and then Build.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Image
{
    [Register("org/tensorflow/lite/support/image/ImageProcessor", DoNotGenerateAcw = true)]
    public class ImageProcessor : Org.Tensorflow.Lite.Support.Common.SequentialProcessor
    {
        /// <summary>
        /// Peer-members table keyed by the Java class name; every Invoke call below looks up its
        /// method ID through it, and class_ref and the threshold properties read the Java class and
        /// managed type from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("org/tensorflow/lite/support/image/ImageProcessor", typeof(ImageProcessor));

        /// <summary>
        /// Callback delegate caches, one per overridable Java method; each stays null until its
        /// handler getter is first asked for it.
        /// </summary>
        static Delegate cb_inverseTransform_Landroid_graphics_PointF_II;
        static Delegate cb_inverseTransform_Landroid_graphics_RectF_II;
        static Delegate cb_process_Lorg_tensorflow_lite_support_image_TensorImage_;
        static Delegate cb_updateNumberOfRotations_I;
        static Delegate cb_updateNumberOfRotations_II;

        /// <summary>
        /// JNI handle of the Java class bound to this type, taken from the shared peer-members
        /// table.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Together with ThresholdType, reports this binding's own Java class and managed type to
        /// the base peer class instead of those of the parent binding.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether the
        /// wrapper takes ownership of javaReference or only borrows it.
        /// </summary>
        protected ImageProcessor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        static Delegate GetInverseTransform_Landroid_graphics_PointF_IIHandler()
        {
            // Built on the first request and reused afterwards; JNINativeWrapper wraps the
            // callback so that it can be handed to Java as a native method.
            if (cb_inverseTransform_Landroid_graphics_PointF_II == null)
                cb_inverseTransform_Landroid_graphics_PointF_II = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLII_L(n_InverseTransform_Landroid_graphics_PointF_II));
            return cb_inverseTransform_Landroid_graphics_PointF_II;
        }

        /// <summary>
        /// Called from Java: both incoming handles are borrowed (DoNotTransfer) because Java still
        /// owns them, and the managed result is turned into a new local reference that Java
        /// receives as the return value.
        /// </summary>
        static IntPtr n_InverseTransform_Landroid_graphics_PointF_II(IntPtr jnienv, IntPtr native__this, IntPtr native_point, int inputImageHeight, int inputImageWidth)
        {
            var __this = Java.Lang.Object.GetObject<ImageProcessor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var point = Java.Lang.Object.GetObject<Android.Graphics.PointF>(native_point, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.InverseTransform(point, inputImageHeight, inputImageWidth));
        }

        [Register("inverseTransform", "(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", "GetInverseTransform_Landroid_graphics_PointF_IIHandler")]
        public virtual unsafe Android.Graphics.PointF InverseTransform(Android.Graphics.PointF point, int inputImageHeight, int inputImageWidth)
        {
            try
            {
                // Slots follow the Java signature order (PointF, then height, then width); a null
                // point is sent as a zero handle, which Java sees as null.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(point == null ? IntPtr.Zero : point.Handle);
                __args[1] = new JniArgumentValue(inputImageHeight);
                __args[2] = new JniArgumentValue(inputImageWidth);
                // The key is the method name, a dot and the exact JNI signature; if it does not
                // match the Java method, the lookup fails at run time.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("inverseTransform.(Landroid/graphics/PointF;II)Landroid/graphics/PointF;", this, __args);
                // TransferLocalRef makes the new wrapper own the local reference returned by the
                // call, so it is not left for the caller to release.
                return Java.Lang.Object.GetObject<Android.Graphics.PointF>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the managed point reachable until the Java call has returned, so its
                // handle stays valid while Java is using it.
                GC.KeepAlive(point);
            }
        }

        static Delegate GetInverseTransform_Landroid_graphics_RectF_IIHandler()
        {
            if (cb_inverseTransform_Landroid_graphics_RectF_II == null)
                cb_inverseTransform_Landroid_graphics_RectF_II = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLII_L(n_InverseTransform_Landroid_graphics_RectF_II));
            return cb_inverseTransform_Landroid_graphics_RectF_II;
        }

        /// <summary>
        /// Same flow as the PointF callback, with a RectF argument and a RectF result.
        /// </summary>
        static IntPtr n_InverseTransform_Landroid_graphics_RectF_II(IntPtr jnienv, IntPtr native__this, IntPtr native_rect, int inputImageHeight, int inputImageWidth)
        {
            var __this = Java.Lang.Object.GetObject<ImageProcessor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var rect = Java.Lang.Object.GetObject<Android.Graphics.RectF>(native_rect, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.InverseTransform(rect, inputImageHeight, inputImageWidth));
        }

        [Register("inverseTransform", "(Landroid/graphics/RectF;II)Landroid/graphics/RectF;", "GetInverseTransform_Landroid_graphics_RectF_IIHandler")]
        public virtual unsafe Android.Graphics.RectF InverseTransform(Android.Graphics.RectF rect, int inputImageHeight, int inputImageWidth)
        {
            try
            {
                // Argument order must match "(Landroid/graphics/RectF;II)": rect handle, then
                // height, then width.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(rect == null ? IntPtr.Zero : rect.Handle);
                __args[1] = new JniArgumentValue(inputImageHeight);
                __args[2] = new JniArgumentValue(inputImageWidth);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("inverseTransform.(Landroid/graphics/RectF;II)Landroid/graphics/RectF;", this, __args);
                return Java.Lang.Object.GetObject<Android.Graphics.RectF>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Holds the rect wrapper alive for the length of the call, as with the point
                // overload.
                GC.KeepAlive(rect);
            }
        }

        static Delegate GetProcess_Lorg_tensorflow_lite_support_image_TensorImage_Handler()
        {
            if (cb_process_Lorg_tensorflow_lite_support_image_TensorImage_ == null)
                cb_process_Lorg_tensorflow_lite_support_image_TensorImage_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Process_Lorg_tensorflow_lite_support_image_TensorImage_));
            return cb_process_Lorg_tensorflow_lite_support_image_TensorImage_;
        }

        /// <summary>
        /// Reached from Java when process is invoked on an object whose managed peer may override
        /// Process; the image handle is borrowed, not owned.
        /// </summary>
        static IntPtr n_Process_Lorg_tensorflow_lite_support_image_TensorImage_(IntPtr jnienv, IntPtr native__this, IntPtr native_image)
        {
            var __this = Java.Lang.Object.GetObject<ImageProcessor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var image = Java.Lang.Object.GetObject<TensorImage>(native_image, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Process(image));
        }

        /// <summary>
        /// Processes a <see cref="TensorImage"/> object.
        /// </summary>
        /// <param name="image">A <see cref="TensorImage"/> object to process.</param>
        /// <returns>A result <see cref="TensorImage"/>.</returns>
        [Register("process", "(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", "GetProcess_Lorg_tensorflow_lite_support_image_TensorImage_Handler")]
        public virtual unsafe TensorImage Process(TensorImage image)
        {
            try
            {
                // One slot for the image; a null image passes a zero handle.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : image.Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("process.(Lorg/tensorflow/lite/support/image/TensorImage;)Lorg/tensorflow/lite/support/image/TensorImage;", this, __args);
                // The returned TensorImage is a wrapper over whatever object the Java method
                // returns, with the local reference owned by that wrapper.
                return Java.Lang.Object.GetObject<TensorImage>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                GC.KeepAlive(image);
            }
        }

        static Delegate GetUpdateNumberOfRotations_IHandler()
        {
            if (cb_updateNumberOfRotations_I == null)
                cb_updateNumberOfRotations_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_V(n_UpdateNumberOfRotations_I));
            return cb_updateNumberOfRotations_I;
        }

        /// <summary>
        /// A void callback: nothing goes back to Java, so there is no handle to convert.
        /// </summary>
        static void n_UpdateNumberOfRotations_I(IntPtr jnienv, IntPtr native__this, int k)
        {
            var __this = Java.Lang.Object.GetObject<ImageProcessor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.UpdateNumberOfRotations(k);
        }

        [Register("updateNumberOfRotations", "(I)V", "GetUpdateNumberOfRotations_IHandler")]
        public virtual unsafe void UpdateNumberOfRotations(int k)
        {
            // Only an int is passed, so there is no object to keep alive and no try/finally around
            // the call.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(k);
            _members.InstanceMethods.InvokeVirtualVoidMethod("updateNumberOfRotations.(I)V", this, __args);
        }

        static Delegate GetUpdateNumberOfRotations_IIHandler()
        {
            if (cb_updateNumberOfRotations_II == null)
                cb_updateNumberOfRotations_II = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPII_V(n_UpdateNumberOfRotations_II));
            return cb_updateNumberOfRotations_II;
        }

        static void n_UpdateNumberOfRotations_II(IntPtr jnienv, IntPtr native__this, int k, int occurrence)
        {
            var __this = Java.Lang.Object.GetObject<ImageProcessor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.UpdateNumberOfRotations(k, occurrence);
        }

        [Register("updateNumberOfRotations", "(II)V", "GetUpdateNumberOfRotations_IIHandler")]
        public virtual unsafe void UpdateNumberOfRotations(int k, int occurrence)
        {
            // k comes first and occurrence second, matching the "(II)V" signature.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(k);
            __args[1] = new JniArgumentValue(occurrence);
            _members.InstanceMethods.InvokeVirtualVoidMethod("updateNumberOfRotations.(II)V", this, __args);
        }

        /// <summary>
        /// Managed peer of the nested Java builder class; it has its own peer-members table and
        /// callback caches, separate from the outer class.
        /// </summary>
        [Register("org/tensorflow/lite/support/image/ImageProcessor$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The nested Java class name uses '$' to join the outer and inner names, as JNI
            /// requires.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers("org/tensorflow/lite/support/image/ImageProcessor$Builder", typeof(Builder));

            static Delegate cb_build;
            static Delegate cb_add_Lorg_tensorflow_lite_support_common_Operator_;
            static Delegate cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_;
            static Delegate cb_add_Lorg_tensorflow_lite_support_image_ImageOperator_;

            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Wrap-existing-reference constructor for the runtime, as for the outer class.
            /// </summary>
            protected Builder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Creates a new Java builder through its no-argument constructor.
            /// </summary>
            [Register(".ctor", "()V", "")]
            public unsafe Builder() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // When Handle is already set, the Java object came first and this peer is only
                // being attached to it, so no second Java instance is created.
                if (Handle != IntPtr.Zero)
                    return;

                // Creation is split into start and finish so the new handle is bound to this peer
                // (and its runtime type from GetType()) before the Java constructor "()V" runs.
                var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }

            static Delegate GetBuildHandler()
            {
                if (cb_build == null)
                    cb_build = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_Build));
                return cb_build;
            }

            /// <summary>
            /// Callback for build: resolves the builder from its borrowed handle and returns the
            /// processor as a new local reference.
            /// </summary>
            static IntPtr n_Build(IntPtr jnienv, IntPtr native__this)
            {
                var __this = Java.Lang.Object.GetObject<Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.Build());
            }

            [Register("build", "()Lorg/tensorflow/lite/support/image/ImageProcessor;", "GetBuildHandler")]
            public virtual unsafe ImageProcessor Build()
            {
                // build takes no arguments, so null is passed in place of an argument array.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("build.()Lorg/tensorflow/lite/support/image/ImageProcessor;", this, null);
                return Java.Lang.Object.GetObject<ImageProcessor>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            static Delegate GetAdd_Lorg_tensorflow_lite_support_common_Operator_Handler()
            {
                if (cb_add_Lorg_tensorflow_lite_support_common_Operator_ == null)
                    cb_add_Lorg_tensorflow_lite_support_common_Operator_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Add_Lorg_tensorflow_lite_support_common_Operator_));
                return cb_add_Lorg_tensorflow_lite_support_common_Operator_;
            }

            /// <summary>
            /// The parameter is named this_ because this is reserved in C#; the operator handle is
            /// borrowed like the builder's.
            /// </summary>
            static IntPtr n_Add_Lorg_tensorflow_lite_support_common_Operator_(IntPtr jnienv, IntPtr native__this, IntPtr native_this)
            {
                var __this = Java.Lang.Object.GetObject<Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var this_ = Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Common.IOperator>(native_this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.Add(this_));
            }

            /// <summary>
            /// Unlike the other two overloads, this one is typed by the Java signature to return a
            /// plain Java.Lang.Object, so callers need a cast to get a Builder back.
            /// </summary>
            [Register("add", "(Lorg/tensorflow/lite/support/common/Operator;)Ljava/lang/Object;", "GetAdd_Lorg_tensorflow_lite_support_common_Operator_Handler")]
            public virtual unsafe Java.Lang.Object Add(Org.Tensorflow.Lite.Support.Common.IOperator this_)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The interface is cast to Java.Lang.Object to read its Handle; an
                    // implementation that is not a Java.Lang.Object makes this cast throw
                    // InvalidCastException.
                    __args[0] = new JniArgumentValue(this_ == null ? IntPtr.Zero : ((Java.Lang.Object)this_).Handle);
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("add.(Lorg/tensorflow/lite/support/common/Operator;)Ljava/lang/Object;", this, __args);
                    return Java.Lang.Object.GetObject<Java.Lang.Object>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(this_);
                }
            }

            static Delegate GetAdd_Lorg_tensorflow_lite_support_common_TensorOperator_Handler()
            {
                if (cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_ == null)
                    cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Add_Lorg_tensorflow_lite_support_common_TensorOperator_));
                return cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_;
            }

            /// <summary>
            /// Callback for the TensorOperator overload; same flow as the Operator callback.
            /// </summary>
            static IntPtr n_Add_Lorg_tensorflow_lite_support_common_TensorOperator_(IntPtr jnienv, IntPtr native__this, IntPtr native_op)
            {
                var __this = Java.Lang.Object.GetObject<Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var op = Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Common.ITensorOperator>(native_op, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.Add(op));
            }

            /// <summary>
            /// Returns a Builder so calls can be chained, for example new
            /// Builder().Add(a).Add(b).Build(); which Add overload runs is fixed at compile time by
            /// the static type of the argument.
            /// </summary>
            [Register("add", "(Lorg/tensorflow/lite/support/common/TensorOperator;)Lorg/tensorflow/lite/support/image/ImageProcessor$Builder;", "GetAdd_Lorg_tensorflow_lite_support_common_TensorOperator_Handler")]
            public virtual unsafe Builder Add(Org.Tensorflow.Lite.Support.Common.ITensorOperator op)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // As in the Operator overload, the interface must be backed by a
                    // Java.Lang.Object to get its handle, and null is sent as a zero handle.
                    __args[0] = new JniArgumentValue(op == null ? IntPtr.Zero : ((Java.Lang.Object)op).Handle);
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("add.(Lorg/tensorflow/lite/support/common/TensorOperator;)Lorg/tensorflow/lite/support/image/ImageProcessor$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Keeps op reachable until Java has finished with its handle.
                    GC.KeepAlive(op);
                }
            }

            static Delegate GetAdd_Lorg_tensorflow_lite_support_image_ImageOperator_Handler()
            {
                if (cb_add_Lorg_tensorflow_lite_support_image_ImageOperator_ == null)
                    cb_add_Lorg_tensorflow_lite_support_image_ImageOperator_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Add_Lorg_tensorflow_lite_support_image_ImageOperator_));
                return cb_add_Lorg_tensorflow_lite_support_image_ImageOperator_;
            }

            /// <summary>
            /// Callback for the ImageOperator overload; resolves the operator as IImageOperator
            /// from its borrowed handle.
            /// </summary>
            static IntPtr n_Add_Lorg_tensorflow_lite_support_image_ImageOperator_(IntPtr jnienv, IntPtr native__this, IntPtr native_op)
            {
                var __this = Java.Lang.Object.GetObject<Builder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var op = Java.Lang.Object.GetObject<IImageOperator>(native_op, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.Add(op));
            }

            /// <summary>
            /// Same chaining return as the TensorOperator overload, but looked up with the
            /// ImageOperator signature.
            /// </summary>
            [Register("add", "(Lorg/tensorflow/lite/support/image/ImageOperator;)Lorg/tensorflow/lite/support/image/ImageProcessor$Builder;", "GetAdd_Lorg_tensorflow_lite_support_image_ImageOperator_Handler")]
            public virtual unsafe Builder Add(IImageOperator op)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(op == null ? IntPtr.Zero : ((Java.Lang.Object)op).Handle);
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("add.(Lorg/tensorflow/lite/support/image/ImageOperator;)Lorg/tensorflow/lite/support/image/ImageProcessor$Builder;", this, __args);
                    // The Builder returned is a wrapper over the object the Java method returns,
                    // owning that local reference.
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Holds op alive through the Java call, as in the other Add overloads.
                    GC.KeepAlive(op);
                }
            }
        }
    }
}
