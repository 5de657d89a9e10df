/*
 * Binds a Java enum type as a sealed wrapper around Java.Lang.Enum, with none of its constants
 * exposed here.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Nexus {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEventType']"
	[global::Android.Runtime.Register ("io/intercom/android/nexus/NexusEventType", DoNotGenerateAcw=true)]
	public sealed partial class NexusEventType : global::Java.Lang.Enum {

		/// <summary>
		/// The constructor is internal, so only this binding assembly can wrap a Java reference as
		/// this type.
		/// </summary>
		internal NexusEventType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
