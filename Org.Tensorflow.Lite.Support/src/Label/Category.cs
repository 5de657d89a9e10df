/*
 * Wraps the Java label Category class so managed code can build a category from a label, display
 * name, score and optional index, and read those values back. Every call goes through the shared
 * static _members cache, which resolves Java methods by their "name.(signature)" strings. The
 * factory methods and the constructor turn managed strings into JNI local references and pass them
 * in a stack-allocated argument array. They delete those references in finally blocks once the
 * call returns. The getters call the Java accessors on the wrapped instance and convert each
 * result into a managed value.
 */
using Android.Runtime;
using System;
using Java.Interop;
using Java.Lang;
namespace Org.Tensorflow.Lite.Support.Label
{
	// Metadata.xml XPath class reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']"
	[global::Android.Runtime.Register ("org/tensorflow/lite/support/label/Category", DoNotGenerateAcw=true)]
	public sealed partial class Category : global::Java.Lang.Object {
		/// <summary>
		/// One cache of the Java class and its member IDs, shared by every member of this type;
		/// each call below looks up its Java method by an exact name-and-signature string, so that
		/// string must match the Java declaration.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/tensorflow/lite/support/label/Category", typeof (Category));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the same _members cache.
		/// </summary>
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

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of that reference or leaves it with the caller.
		/// </summary>
		internal Category (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='create' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float']]"
		[Register ("create", "(Ljava/lang/String;Ljava/lang/String;F)Lorg/tensorflow/lite/support/label/Category;", "")]
		public unsafe static global::Org.Tensorflow.Lite.Support.Label.Category Create (string label, string displayName, float score)
		{
			// Each managed string becomes a new JNI local reference, which the finally block
			// deletes even if the Java call throws.
			IntPtr native_label = JNIEnv.NewString (label);
			IntPtr native_displayName = JNIEnv.NewString (displayName);
			try {
				// Argument order must follow the (String, String, float) signature: label, then
				// display name, then score.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_label);
				__args [1] = new JniArgumentValue (native_displayName);
				__args [2] = new JniArgumentValue (score);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljava/lang/String;Ljava/lang/String;F)Lorg/tensorflow/lite/support/label/Category;", __args);
				// TransferLocalRef hands the returned local reference to the new wrapper, which
				// then owns it, so it is not deleted here.
				return global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Label.Category> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_label);
				JNIEnv.DeleteLocalRef (native_displayName);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='create' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float'] and parameter[4][@type='int']]"
		[Register ("create", "(Ljava/lang/String;Ljava/lang/String;FI)Lorg/tensorflow/lite/support/label/Category;", "")]
		public unsafe static global::Org.Tensorflow.Lite.Support.Label.Category Create (string label, string displayName, float score, int index)
		{
			// Same steps as the three-argument overload, with index appended as a fourth int
			// argument; the signature ends in FI to match.
			IntPtr native_label = JNIEnv.NewString (label);
			IntPtr native_displayName = JNIEnv.NewString (displayName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_label);
				__args [1] = new JniArgumentValue (native_displayName);
				__args [2] = new JniArgumentValue (score);
				__args [3] = new JniArgumentValue (index);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("create.(Ljava/lang/String;Ljava/lang/String;FI)Lorg/tensorflow/lite/support/label/Category;", __args);
				return global::Java.Lang.Object.GetObject<Org.Tensorflow.Lite.Support.Label.Category> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_label);
				JNIEnv.DeleteLocalRef (native_displayName);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/constructor[@name='Category' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='float']]"
		[Register (".ctor", "(Ljava/lang/String;F)V", "")]
		public unsafe Category (string label, float score) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached to this wrapper, so no
			// second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_label = JNIEnv.NewString (label);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_label);
				__args [1] = new JniArgumentValue (score);
				// StartCreateInstance produces the Java object for this managed type and SetHandle
				// attaches it. FinishCreateInstance, with the same signature and arguments, then
				// completes construction, so these two calls must stay in this order.
				SetHandle (
						_members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;F)V", GetType (), __args).Handle,
						JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;F)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_label);
			}
		}

		public unsafe string DisplayName {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='getDisplayName' and count(parameter)=0]"
			[Register ("getDisplayName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDisplayName.()Ljava/lang/String;";
				// Calls the Java getter on this instance; GetString with TransferLocalRef converts
				// the returned Java string and releases its local reference.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe int Index {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='getIndex' and count(parameter)=0]"
			[Register ("getIndex", "()I", "")]
			get {
				const string __id = "getIndex.()I";
				// The int comes back directly as a primitive, so there is no reference to release.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		public unsafe string Label {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='getLabel' and count(parameter)=0]"
			[Register ("getLabel", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getLabel.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe float Score {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.tensorflow.lite.support.label']/class[@name='Category']/method[@name='getScore' and count(parameter)=0]"
			[Register ("getScore", "()F", "")]
			get {
				const string __id = "getScore.()F";
				// The float score comes back as a primitive; the wrapper does no range check.
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, null);
			}
		}
	}
}
