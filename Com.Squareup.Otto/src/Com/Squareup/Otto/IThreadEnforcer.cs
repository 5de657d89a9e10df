/*
 * Binds a Java interface that declares no members as a .NET marker interface. The invoker class
 * named in the Register attribute lets the runtime wrap a Java object's handle and hand it out as
 * this interface.
 */
using System;
using Android.Runtime;

namespace Com.Squareup.Otto {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.squareup.otto']/interface[@name='ThreadEnforcer']"
	[Register ("com/squareup/otto/ThreadEnforcer", "", "Com.Squareup.Otto.IThreadEnforcerInvoker")]
	public partial interface IThreadEnforcer : IJavaObject {
	}

	[global::Android.Runtime.Register ("com/squareup/otto/ThreadEnforcer", DoNotGenerateAcw=true)]
	internal partial class IThreadEnforcerInvoker : global::Java.Lang.Object, IThreadEnforcer {

		/// <summary>
		/// The runtime calls this to wrap an existing Java handle. The transfer argument says how
		/// ownership of that JNI reference passes to the wrapper.
		/// </summary>
		public IThreadEnforcerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}
}
