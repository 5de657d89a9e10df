/*
 * Binds a Java listener interface with four callbacks: one event notification, a successful
 * connection, a failed connection and a shutdown. Each Register attribute ties a .NET method to
 * its Java name and JNI signature. It also names the invoker handler that the runtime uses to
 * dispatch Java calls to a .NET implementation.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Nexus {

	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.nexus']/interface[@name='NexusListener']"
	[Register ("io/intercom/android/nexus/NexusListener", "", "IO.Intercom.Android.Nexus.INexusListenerInvoker")]
	public partial interface INexusListener : IJavaObject {

		/// <summary>
		/// The signature (Lio/intercom/android/nexus/NexusEvent;)V takes one event and returns
		/// void. The parameter is nullable, so an implementation must accept a null p0.
		/// </summary>
		[Register ("notifyEvent", "(Lio/intercom/android/nexus/NexusEvent;)V", "GetNotifyEvent_Lio_intercom_android_nexus_NexusEvent_Handler:IO.Intercom.Android.Nexus.INexusListenerInvoker, IO.Intercom.Android.Nexus")]
		void NotifyEvent (global::IO.Intercom.Android.Nexus.NexusEvent? p0);

		[Register ("onConnect", "()V", "GetOnConnectHandler:IO.Intercom.Android.Nexus.INexusListenerInvoker, IO.Intercom.Android.Nexus")]
		void OnConnect ();

		/// <summary>
		/// Like OnConnect and OnShutdown, this has the signature ()V: no arguments and no result.
		/// </summary>
		[Register ("onConnectFailed", "()V", "GetOnConnectFailedHandler:IO.Intercom.Android.Nexus.INexusListenerInvoker, IO.Intercom.Android.Nexus")]
		void OnConnectFailed ();

		[Register ("onShutdown", "()V", "GetOnShutdownHandler:IO.Intercom.Android.Nexus.INexusListenerInvoker, IO.Intercom.Android.Nexus")]
		void OnShutdown ();
	}
}
