/*
 * Wraps the Java NormalizeOp so C# code can use it as a tensor operator. The interface's Apply
 * casts its Java object to a TensorBuffer and forwards it to the typed Apply. The typed Apply
 * calls Java's virtual apply through JNI and wraps the buffer it returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Tensorflow.Lite.Support.Common.Ops
{
    // Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.common.ops']/class[@name='NormalizeOp']"
    [Register("org/tensorflow/lite/support/common/ops/NormalizeOp", DoNotGenerateAcw=true)]
    public partial class NormalizeOp : Java.Lang.Object, Org.Tensorflow.Lite.Support.Common.ITensorOperator
    {
        /// <summary>
        /// Peer-member table for the Java class; instance calls resolve apply through it by name
        /// and signature.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/ops/NormalizeOp", typeof (NormalizeOp));

        protected NormalizeOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Interface entry point. JavaCast fails if the Java object behind p0 is not a
        /// TensorBuffer.
        /// </summary>
        public Java.Lang.Object Apply (Java.Lang.Object p0)
        {
            return Apply (p0.JavaCast<Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> ());
        }

        [Register ("apply", "(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", "")]
        public virtual unsafe Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer Apply (Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer input)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null input is sent as a null handle.
                __args [0] = new JniArgumentValue (input == null ? IntPtr.Zero : input.Handle);
                // Virtual invocation, so an override of apply in a Java subclass is the one that
                // runs.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("apply.(Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;", this, __args);
                return global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Holds the input wrapper until the native call returns, so its handle stays valid
                // throughout.
                GC.KeepAlive (input);
            }
        }
    }
}
