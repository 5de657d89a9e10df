/*
 * Exposes the Java class's static fields ANY and MAIN to C# as IThreadEnforcer values read over
 * JNI. Each getter asks the shared _members descriptor for a field by name and type signature,
 * then wraps the result in a managed peer. An obsolete subclass keeps an older name bound to the
 * same Java class.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Squareup.Otto {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.otto']/class[@name='ThreadEnforcer']"
	[global::Android.Runtime.Register ("com/squareup/otto/ThreadEnforcer", DoNotGenerateAcw=true)]
	public abstract class ThreadEnforcer : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.otto']/class[@name='ThreadEnforcer']/field[@name='ANY']"
		[global::Android.Runtime.Register ("ANY")]
		public static global::Com.Squareup.Otto.IThreadEnforcer Any {
			get {
				// The field is read again on every access; TransferLocalRef passes the local
				// reference to GetObject to own.
				return global::Java.Lang.Object.GetObject<global::Com.Squareup.Otto.IThreadEnforcer> (_members.StaticFields.GetObjectValue ("ANY.Lcom/squareup/otto/ThreadEnforcer;").Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.otto']/class[@name='ThreadEnforcer']/field[@name='MAIN']"
		[global::Android.Runtime.Register ("MAIN")]
		public static global::Com.Squareup.Otto.IThreadEnforcer Main {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Squareup.Otto.IThreadEnforcer> (_members.StaticFields.GetObjectValue ("MAIN.Lcom/squareup/otto/ThreadEnforcer;").Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Both getters resolve their static fields through this descriptor, keyed by the Java
		/// class path.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/squareup/otto/ThreadEnforcer", typeof (ThreadEnforcer));

		/// <summary>
		/// Being internal, this constructor blocks subclassing from outside the assembly.
		/// </summary>
		internal ThreadEnforcer () {}
	} // ThreadEnforcer

	[Register ("com/squareup/otto/ThreadEnforcer", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'ThreadEnforcer' type. This type will be removed in a future release.", true)]
	public abstract class ThreadEnforcerConsts : ThreadEnforcer {
		private ThreadEnforcerConsts () {}
	} // ThreadEnforcerConsts
}
