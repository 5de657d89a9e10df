/*
 * Wraps the Java TensorLabel class, built from a tensor buffer plus label lists for its axes, and
 * reads results back as a category list or as maps keyed by label. The two constructors take
 * either a single label list or a map from axis index to label list. Each converts that collection
 * to a Java local reference, creates the Java object and then releases the reference. The three
 * getters are virtual, so each has a static n_ callback and a lazily cached delegate through which
 * Java can reach a managed override. Each property getter invokes the Java method and wraps the
 * returned collection.
 */
using Android.Runtime;
using System;
using Java.Interop;
using Java.Lang;
namespace Org.Tensorflow.Lite.Support.Label
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/label/TensorLabel", DoNotGenerateAcw=true)]
	public partial class TensorLabel : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/label/TensorLabel", typeof (TensorLabel));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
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

		protected TensorLabel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached callback delegate for getCategoryList; it stays null until
		/// GetGetCategoryListHandler first runs.
		/// </summary>
		static Delegate cb_getCategoryList;
#pragma warning disable 0169
		/// <summary>
		/// This is named as the connector in the Register attribute on CategoryList, and the
		/// runtime uses it to bind a managed override to Java. It creates the delegate once and
		/// returns the same instance afterwards.
		/// </summary>
		static Delegate GetGetCategoryListHandler ()
		{
			if (cb_getCategoryList == null)
				cb_getCategoryList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCategoryList);
			return cb_getCategoryList;
		}

		/// <summary>
		/// Entry point when Java calls getCategoryList on a managed subclass. It finds the managed
		/// peer without taking ownership (DoNotTransfer), reads the possibly overridden
		/// CategoryList and returns it as a new Java list local reference.
		/// </summary>
		static IntPtr n_GetCategoryList (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Label.TensorLabel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Org.Tensorflow.Lite.Support.Label.Category>.ToLocalJniHandle (__this.CategoryList);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IList<global::Org.Tensorflow.Lite.Support.Label.Category> CategoryList {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']/method[@name='getCategoryList' and count(parameter)=0]"
			[Register ("getCategoryList", "()Ljava/util/List;", "GetGetCategoryListHandler")]
			get {
				const string __id = "getCategoryList.()Ljava/util/List;";
				try {
					// A virtual invocation, so a Java-side override of getCategoryList is
					// honoured.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Elements are wrapped as Category peers; the wrapper takes ownership of the
					// returned list reference.
					return global::Android.Runtime.JavaList<global::Org.Tensorflow.Lite.Support.Label.Category>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getMapWithFloatValue; it is created on first request.
		/// </summary>
		static Delegate cb_getMapWithFloatValue;
#pragma warning disable 0169
		static Delegate GetGetMapWithFloatValueHandler ()
		{
			if (cb_getMapWithFloatValue == null)
				cb_getMapWithFloatValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMapWithFloatValue);
			return cb_getMapWithFloatValue;
		}

		/// <summary>
		/// Java-to-managed entry for getMapWithFloatValue. It reads the managed property, which may
		/// be overridden, and converts the dictionary into a Java map with String keys and
		/// java.lang.Float values.
		/// </summary>
		static IntPtr n_GetMapWithFloatValue (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Label.TensorLabel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Float>.ToLocalJniHandle (__this.MapWithFloatValue);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Float> MapWithFloatValue {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']/method[@name='getMapWithFloatValue' and count(parameter)=0]"
			[Register ("getMapWithFloatValue", "()Ljava/util/Map;", "GetGetMapWithFloatValueHandler")]
			get {
				const string __id = "getMapWithFloatValue.()Ljava/util/Map;";
				try {
					// Values stay as boxed Java Float objects rather than being unboxed to float.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Float>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getMapWithTensorBuffer; it is created on first request.
		/// </summary>
		static Delegate cb_getMapWithTensorBuffer;
#pragma warning disable 0169
		static Delegate GetGetMapWithTensorBufferHandler ()
		{
			if (cb_getMapWithTensorBuffer == null)
				cb_getMapWithTensorBuffer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMapWithTensorBuffer);
			return cb_getMapWithTensorBuffer;
		}

		/// <summary>
		/// Java-to-managed entry for getMapWithTensorBuffer. It returns the managed dictionary as a
		/// Java map of label to TensorBuffer.
		/// </summary>
		static IntPtr n_GetMapWithTensorBuffer (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Label.TensorLabel> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<string, Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer>.ToLocalJniHandle (__this.MapWithTensorBuffer);
		}
#pragma warning restore 0169

		public virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer> MapWithTensorBuffer {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']/method[@name='getMapWithTensorBuffer' and count(parameter)=0]"
			[Register ("getMapWithTensorBuffer", "()Ljava/util/Map;", "GetGetMapWithTensorBufferHandler")]
			get {
				const string __id = "getMapWithTensorBuffer.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The wrapper owns the returned map reference; each value is wrapped as a
					// TensorBuffer peer.
					return global::Android.Runtime.JavaDictionary<string, global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']/constructor[@name='TensorLabel' and count(parameter)=2 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;'] and parameter[2][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer']]"
		[Register (".ctor", "(Ljava/util/List;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", "")]
		public unsafe TensorLabel (global::System.Collections.Generic.IList<string> axisLabels, global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer tensorBuffer) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached, so construction is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			// The label list becomes one Java list local reference, which is deleted in the
			// finally block.
			IntPtr native_axisLabels = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (axisLabels);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_axisLabels);
				// A null tensor buffer is passed as a null Java reference.
				__args [1] = new JniArgumentValue ((tensorBuffer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tensorBuffer).Handle);
				// The Java object is created and attached before FinishCreateInstance runs with
				// the same signature and arguments; the order must not change.
				SetHandle (
						_members.InstanceMethods.StartCreateInstance ("(Ljava/util/List;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", GetType (), __args).Handle,
						JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/List;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_axisLabels);
				// Keeps both managed arguments reachable until the Java constructor has used their
				// handles.
				global::System.GC.KeepAlive (axisLabels);
				global::System.GC.KeepAlive (tensorBuffer);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='TensorLabel']/constructor[@name='TensorLabel' and count(parameter)=2 and parameter[1][@type='java.util.Map&lt;java.lang.Integer, java.util.List&lt;java.lang.String&gt;&gt;'] and parameter[2][@type='org.tensorflow.lite.support.tensorbuffer.TensorBuffer']]"
		[Register (".ctor", "(Ljava/util/Map;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", "")]
		public unsafe TensorLabel (global::System.Collections.Generic.IDictionary<global::Java.Lang.Integer, global::System.Collections.Generic.IList<string>> axisLabels, global::Org.Tensorflow.Lite.Support.Tensorbuffer.TensorBuffer tensorBuffer) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Keys are boxed Java Integer axis indices and each value is a label list; the whole
			// dictionary becomes one Java map local reference.
			IntPtr native_axisLabels = global::Android.Runtime.JavaDictionary<global::Java.Lang.Integer, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (axisLabels);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_axisLabels);
				__args [1] = new JniArgumentValue ((tensorBuffer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tensorBuffer).Handle);
				SetHandle (
						_members.InstanceMethods.StartCreateInstance ("(Ljava/util/Map;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", GetType (), __args).Handle,
						JniHandleOwnership.TransferLocalRef);
				// Same two-step creation as the list overload, with the Map signature instead.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/Map;Lorg/tensorflow/lite/support/tensorbuffer/TensorBuffer;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_axisLabels);
				// Keeps both managed arguments reachable until the Java constructor has used their
				// handles.
				global::System.GC.KeepAlive (axisLabels);
				global::System.GC.KeepAlive (tensorBuffer);
			}
		}
	}
}
