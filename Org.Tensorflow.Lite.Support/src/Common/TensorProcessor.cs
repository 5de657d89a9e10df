/*
 * Exposes the Java TensorProcessor class and its nested Builder to managed code as thin JNI peers
 * that hold a Java object handle and forward each call to it. Each managed call resolves a Java
 * method through the class's shared _members by its name-and-signature string, invokes it on this
 * object's handle and wraps any returned object. The static cb_ delegates and Get*Handler methods
 * serve the opposite direction: when Java calls a method that a managed subclass overrides, the
 * call lands in an n_ method, which finds the managed peer and runs the virtual C# member. In use,
 * a Builder is constructed, operators are added, and Build returns the TensorProcessor.
 */
using System;
using Android.Runtime;

namespace Org.Tensorflow.Lite.Support.Common
{
	[Register ("org/tensorflow/lite/support/common/TensorProcessor", DoNotGenerateAcw = true)]
	public class TensorProcessor : SequentialProcessor
	{
		/// <summary>
		/// Binds this peer to the Java class by its JNI name; every member below finds its Java
		/// method or constructor through this one shared instance.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/TensorProcessor", typeof (TensorProcessor));

		/// <summary>
		/// Raw JNI class handle for TensorProcessor, read from _members rather than stored
		/// separately.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the same handle as class_ref, so it always matches the class named in the
		/// Register attribute.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping a Java object that already exists; transfer tells the base whether
		/// this wrapper takes over the JNI reference or leaves it with the caller, and no Java
		/// object is created here.
		/// </summary>
		protected TensorProcessor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("org/tensorflow/lite/support/common/TensorProcessor$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			/// <summary>
			/// The nested Java class is a separate JNI class, so it needs its own peer members and
			/// handler cache.
			/// </summary>
			static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/common/TensorProcessor$Builder", typeof (Builder));

			/// <summary>
			/// Each delegate is created on the first request from its Get*Handler method and reused
			/// afterwards.
			/// </summary>
			static Delegate cb_build;
			static Delegate cb_add_Lorg_tensorflow_lite_support_common_Operator_;
			static Delegate cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_;

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
			public override Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
			protected override Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				const string __id = "()V";

				// A non-zero handle means a peer was already attached during base construction, so
				// creating a second Java instance is skipped.
				if (Handle != IntPtr.Zero)
					return;

				// Creation runs in three steps: allocate the Java object, attach its handle to
				// this wrapper, then run the Java "()V" constructor. TransferLocalRef lets the
				// wrapper take over the local reference, and the object is already mapped to this
				// peer when its constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_Build));
				return cb_build;
			}

			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				// The JNI this reference belongs to the caller, so DoNotTransfer leaves it alone;
				// the result goes back to Java as a new local reference.
				var __this = global::Java.Lang.Object.GetObject<Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			[Register ("build", "()Lorg/tensorflow/lite/support/common/TensorProcessor;", "GetBuildHandler")]
			public virtual unsafe TensorProcessor Build ()
			{
				// The returned local reference is owned by the wrapper that GetObject produces,
				// and a null Java result gives null.
				const string __id = "build.()Lorg/tensorflow/lite/support/common/TensorProcessor;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<TensorProcessor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate GetAdd_Lorg_tensorflow_lite_support_common_Operator_Handler ()
			{
				if (cb_add_Lorg_tensorflow_lite_support_common_Operator_ == null)
					cb_add_Lorg_tensorflow_lite_support_common_Operator_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_Add_Lorg_tensorflow_lite_support_common_Operator_));
				return cb_add_Lorg_tensorflow_lite_support_common_Operator_;
			}

			static IntPtr n_Add_Lorg_tensorflow_lite_support_common_Operator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_this)
			{
				var __this = global::Java.Lang.Object.GetObject<Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The operator argument is wrapped without taking its reference, just like the
				// builder itself.
				var this_ = global::Java.Lang.Object.GetObject<IOperator> (native_this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Add (this_));
			}

			/// <summary>
			/// This overload comes back as a plain Java.Lang.Object, not a Builder, so chaining
			/// after it needs a cast.
			/// </summary>
			[Register ("add", "(Lorg/tensorflow/lite/support/common/Operator;)Ljava/lang/Object;", "GetAdd_Lorg_tensorflow_lite_support_common_Operator_Handler")]
			public virtual unsafe Java.Lang.Object Add (IOperator this_)
			{
				const string __id = "add.(Lorg/tensorflow/lite/support/common/Operator;)Ljava/lang/Object;";
				try {
					Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
					// A null operator reaches Java as a null reference; a non-null one must be a
					// Java.Lang.Object, otherwise the cast throws InvalidCastException before any
					// Java call is made.
					__args [0] = new Java.Interop.JniArgumentValue (this_ == null ? IntPtr.Zero : ((global::Java.Lang.Object) this_).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the operator's wrapper reachable until the Java call returns, so its
					// handle cannot be released while Java is still reading it.
					GC.KeepAlive (this_);
				}
			}

			static Delegate GetAdd_Lorg_tensorflow_lite_support_common_TensorOperator_Handler ()
			{
				if (cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_ == null)
					cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_Add_Lorg_tensorflow_lite_support_common_TensorOperator_));
				return cb_add_Lorg_tensorflow_lite_support_common_TensorOperator_;
			}

			static IntPtr n_Add_Lorg_tensorflow_lite_support_common_TensorOperator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_op)
			{
				var __this = global::Java.Lang.Object.GetObject<Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var op = global::Java.Lang.Object.GetObject<ITensorOperator> (native_op, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Add (op));
			}

			/// <summary>
			/// Comes back typed as Builder, so calls chain, for example new
			/// Builder().Add(a).Add(b).Build() makes both Add calls on one builder before build.
			/// </summary>
			[Register ("add", "(Lorg/tensorflow/lite/support/common/TensorOperator;)Lorg/tensorflow/lite/support/common/TensorProcessor$Builder;", "GetAdd_Lorg_tensorflow_lite_support_common_TensorOperator_Handler")]
			public virtual unsafe Builder Add (ITensorOperator op)
			{
				const string __id = "add.(Lorg/tensorflow/lite/support/common/TensorOperator;)Lorg/tensorflow/lite/support/common/TensorProcessor$Builder;";
				try {
					Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue [1];
					__args [0] = new Java.Interop.JniArgumentValue (op == null ? IntPtr.Zero : ((global::Java.Lang.Object) op).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (op);
				}
			}
		}
	}
}
