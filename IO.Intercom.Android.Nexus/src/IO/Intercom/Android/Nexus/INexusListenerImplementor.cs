/*
 * Java-side listener object that turns each of the four listener callbacks into a call on the
 * matching C# handler field, passing the sender given at construction as the event source. A
 * callback whose handler is null does nothing. __IsEmpty reports whether no handler is attached at
 * all.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace IO.Intercom.Android.Nexus {
[global::Android.Runtime.Register ("mono/io/intercom/android/nexus/NexusListenerImplementor")]
internal sealed class INexusListenerImplementor :
	Java.Lang.Object,
	IO.Intercom.Android.Nexus.INexusListener
{

	object sender;

	public System.EventHandler<IO.Intercom.Android.Nexus.NotifyEventEventArgs>? NotifyEventHandler;
	public System.EventHandler? OnConnectHandler;
	public System.EventHandler? OnConnectFailedHandler;
	public System.EventHandler? OnShutdownHandler;

	/// <summary>
	/// Creates an instance of the Java class registered for this type before the sender is stored.
	/// </summary>
	public INexusListenerImplementor (object sender) : base (
		global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/io/intercom/android/nexus/NexusListenerImplementor", "()V"),
		JniHandleOwnership.TransferLocalRef)
	{
		global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
		this.sender = sender;
	}

	public void NotifyEvent (global::IO.Intercom.Android.Nexus.NexusEvent? p0)
	{
		// Copies the handler to a local first, so another thread clearing the field between the
		// null check and the call cannot cause a null invocation.
		var __h = NotifyEventHandler;
		if (__h != null)
			__h (sender, new IO.Intercom.Android.Nexus.NotifyEventEventArgs(p0));
	}

	public void OnConnect ()
	{
		var __h = OnConnectHandler;
		if (__h != null)
			__h (sender, new System.EventArgs());
	}

	public void OnConnectFailed ()
	{
		var __h = OnConnectFailedHandler;
		if (__h != null)
			__h (sender, new System.EventArgs());
	}

	public void OnShutdown ()
	{
		var __h = OnShutdownHandler;
		if (__h != null)
			__h (sender, new System.EventArgs());
	}

	internal static bool __IsEmpty (IO.Intercom.Android.Nexus.INexusListenerImplementor value)
		=>
			(value.NotifyEventHandler == null) &&
			(value.OnConnectHandler == null) &&
			(value.OnConnectFailedHandler == null) &&
			(value.OnShutdownHandler == null);
}
}
