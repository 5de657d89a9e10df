/*
 * Binds two Java tensor operators, DequantizeOp and QuantizeOp, as managed peers that derive from
 * NormalizeOp and are typed as ITensorOperator. The two classes are identical apart from the Java
 * class name each registers. In each, a static JniPeerMembers resolves the Java class, the public
 * constructor creates the Java object from a zero point and a scale, and the protected constructor
 * wraps an existing Java reference. Neither class adds members beyond these.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Org.Tensorflow.Lite.Support.Common.Ops
{
    [Register("org/tensorflow/lite/support/common/ops/DequantizeOp", DoNotGenerateAcw=true)]
    public class DequantizeOp : Org.Tensorflow.Lite.Support.Common.Ops.NormalizeOp, Org.Tensorflow.Lite.Support.Common.ITensorOperator
    {
        /// <summary>
        /// JNI class handle for the registered Java class, read from _members.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Reports this binding's Java class to the base type; it is paired with ThresholdType
        /// below.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// There is one JniPeerMembers per class, keyed by the JNI class name; every handle and
        /// type accessor here reads from it, so the string must match the Java class name exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/ops/DequantizeOp", typeof (DequantizeOp));

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// Managed counterpart of ThresholdClass, taken from the same _members.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used when the runtime wraps a Java object that already exists; transfer says whether
        /// this peer takes over the passed reference.
        /// </summary>
        protected DequantizeOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Passes IntPtr.Zero to the base so no Java object exists yet, then builds one here unless
        /// a handle was already bound during base construction.
        /// </summary>
        [Register (".ctor", "(FF)V", "")]
        public unsafe DequantizeOp (float zeroPoint, float scale) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // The JNI signature (FF)V means two float arguments and a void return, so __args must
            // hold zeroPoint then scale in that order.
            const string __id = "(FF)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (zeroPoint);
            __args [1] = new JniArgumentValue (scale);
            // Passing the runtime type rather than typeof(DequantizeOp) lets a managed subclass be
            // created as its own Java class.
            var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
            // TransferLocalRef hands the new local reference to this peer, which takes ownership
            // of it.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor with the same arguments once the handle is set.
            _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
        }

    }

    /// <summary>
    /// Same peer layout as DequantizeOp, registered against the Java QuantizeOp class.
    /// </summary>
    [Register("org/tensorflow/lite/support/common/ops/QuantizeOp", DoNotGenerateAcw=true)]
    public class QuantizeOp : Org.Tensorflow.Lite.Support.Common.Ops.NormalizeOp, Org.Tensorflow.Lite.Support.Common.ITensorOperator
    {
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/ops/QuantizeOp", typeof (QuantizeOp));

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        protected QuantizeOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Same creation sequence as DequantizeOp: zeroPoint and scale fill the two (FF)V argument
        /// slots in that order.
        /// </summary>
        [Register (".ctor", "(FF)V", "")]
        public unsafe QuantizeOp (float zeroPoint, float scale) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            const string __id = "(FF)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (zeroPoint);
            __args [1] = new JniArgumentValue (scale);
            var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
        }
    }
}
