/*
 * Wraps a Java event object so managed code can build one from a JSON object, read its fields,
 * serialize it back to a string and get prebuilt events from static factory methods. Each instance
 * getter calls the Java method through the shared `_members` table and wraps the returned local
 * reference, taking ownership of it. Each static `cb_` field, `Get...Handler` method and `n_`
 * method together let Java reach a managed override: the `Register` attribute names the handler,
 * the handler builds a delegate once, and the `n_` method finds the managed peer and returns its
 * value as a Java reference. The factory methods turn managed strings or lists into Java local
 * references, pass them in a stack-allocated argument array, and delete them in `finally` after
 * the call.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Nexus {
	/// <java-name>
	/// io/intercom/android/nexus/NexusEvent
	/// </java-name>
	[global::Android.Runtime.Register ("io/intercom/android/nexus/NexusEvent", DoNotGenerateAcw=true)]
	public class NexusEvent : global::Java.Lang.Object {

		/// <summary>
		/// Used when wrapping a Java object that already exists; `transfer` says whether this
		/// wrapper takes over the reference in `javaReference` or only borrows it.
		/// </summary>
		protected NexusEvent (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		/// <summary>
		/// Creates a new Java object from `jsonObject`; the base call starts with no handle so this
		/// body can create the Java instance itself.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lorg/json/JSONObject;)V", "")]
		public unsafe NexusEvent (global::Org.Json.JSONObject? jsonObject)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object already exists for this peer, so
			// creating another here would make a second, unrelated Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// One slot, matching the single `JSONObject` parameter in the signature; the buffer
			// lives only for this call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null `jsonObject` is passed to Java as a null reference (`IntPtr.Zero`) rather
			// than throwing here.
			__args [0] = new JniArgumentValue (jsonObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
			// Passes `GetType()` so a managed subclass gets a Java instance of its own registered
			// type; the result is a local reference.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lorg/json/JSONObject;)V", GetType (), __args);
			// `TransferLocalRef` makes this wrapper own the new reference, so the local reference
			// must not be deleted again by this method.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same signature and arguments; it needs the handle
			// set above so the call targets this peer.
			_members.InstanceMethods.FinishCreateInstance ("(Lorg/json/JSONObject;)V", this, __args);
			// Keeps the `jsonObject` wrapper reachable until the Java calls have returned, so its
			// handle stored in `__args` cannot be released mid-call.
			GC.KeepAlive (jsonObject);
		}

		/// <summary>
		/// Cached callback delegate for `getEventData`; it stays null until Java first asks for the
		/// handler.
		/// </summary>
		static Delegate? cb_getEventData;
#pragma warning disable 0169
		/// <summary>
		/// Named in the `Register` attribute on `EventData`; it creates the delegate on first use
		/// and returns the cached one afterwards.
		/// </summary>
		static Delegate GetGetEventDataHandler ()
		{
			if (cb_getEventData == null)
				cb_getEventData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventData);
			return cb_getEventData;
		}

		/// <summary>
		/// Entry point when Java calls `getEventData` on an object whose managed type overrides
		/// `EventData`. `DoNotTransfer` borrows `native__this` without taking ownership, and the
		/// result goes back as a fresh local reference for Java to own.
		/// </summary>
		static IntPtr n_GetEventData (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).EventData);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java `getEventData` with virtual dispatch, so a Java-side override runs; a null
		/// Java result comes back as null.
		/// </summary>
		public virtual unsafe global::IO.Intercom.Android.Nexus.EventData? EventData {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getEventData' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getEventData", "()Lio/intercom/android/nexus/EventData;", "GetGetEventDataHandler")] get {
				// The method name plus the JNI signature form the key under which `_members` looks
				// up and caches the Java method ID; both parts must match the Java method exactly.
				const string __id = "getEventData.()Lio/intercom/android/nexus/EventData;";
				// `null` arguments because the Java method takes no parameters.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned local reference and takes ownership of it; this reuses an
				// existing managed peer for the same Java object if one exists.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.EventData> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for `getEventType`, created on first request.
		/// </summary>
		static Delegate? cb_getEventType;
#pragma warning disable 0169
		/// <summary>
		/// Handler named by the `Register` attribute on `EventType`; it builds the delegate only
		/// once.
		/// </summary>
		static Delegate GetGetEventTypeHandler ()
		{
			if (cb_getEventType == null)
				cb_getEventType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventType);
			return cb_getEventType;
		}

		/// <summary>
		/// Java-to-managed bridge for `getEventType`: it borrows `native__this`, reads the managed
		/// `EventType`, and returns it as a new local reference.
		/// </summary>
		static IntPtr n_GetEventType (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).EventType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the event type through Java virtual dispatch; the value is a wrapped Java object,
		/// not a managed enum.
		/// </summary>
		public virtual unsafe global::IO.Intercom.Android.Nexus.NexusEventType EventType {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getEventType' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getEventType", "()Lio/intercom/android/nexus/NexusEventType;", "GetGetEventTypeHandler")] get {
				const string __id = "getEventType.()Lio/intercom/android/nexus/NexusEventType;";
				// No arguments; `__id` selects the cached method ID.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Ownership of the returned local reference passes to the wrapper, so nothing here
				// deletes it.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEventType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for `getGuid`; null until the handler is first requested.
		/// </summary>
		static Delegate? cb_getGuid;
#pragma warning disable 0169
		/// <summary>
		/// Handler for `getGuid`; it creates the delegate once and reuses it.
		/// </summary>
		static Delegate GetGetGuidHandler ()
		{
			if (cb_getGuid == null)
				cb_getGuid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGuid);
			return cb_getGuid;
		}

		/// <summary>
		/// Copies the managed `Guid` string into a new Java string and returns that local reference
		/// to the Java caller.
		/// </summary>
		static IntPtr n_GetGuid (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Guid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java `getGuid` result copied into a managed string; a null Java string gives
		/// null.
		/// </summary>
		public virtual unsafe string? Guid {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getGuid' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getGuid", "()Ljava/lang/String;", "GetGetGuidHandler")] get {
				const string __id = "getGuid.()Ljava/lang/String;";
				// Virtual call with no arguments, so a Java subclass override of `getGuid` is the
				// one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Copies the characters and releases the local reference, so the managed string
				// does not depend on the Java object afterwards.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for `getTopics`, built on first request.
		/// </summary>
		static Delegate? cb_getTopics;
#pragma warning disable 0169
		/// <summary>
		/// Handler named on `Topics`; it creates the delegate once.
		/// </summary>
		static Delegate GetGetTopicsHandler ()
		{
			if (cb_getTopics == null)
				cb_getTopics = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTopics);
			return cb_getTopics;
		}

		/// <summary>
		/// Converts the managed topics list into a Java `List` local reference for the Java caller.
		/// </summary>
		static IntPtr n_GetTopics (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Topics);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java `List` wrapped as a managed `IList&lt;string&gt;`. The wrapper is
		/// backed by the Java list, so changes made through it go to the Java object.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string>? Topics {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getTopics' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getTopics", "()Ljava/util/List;", "GetGetTopicsHandler")] get {
				const string __id = "getTopics.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// `FromJniHandle` takes ownership of the returned reference; a null Java list
				// yields null.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached callback delegate for `getUserId`; null until first requested.
		/// </summary>
		static Delegate? cb_getUserId;
#pragma warning disable 0169
		/// <summary>
		/// Handler for `getUserId`; it creates the delegate once and then reuses it.
		/// </summary>
		static Delegate GetGetUserIdHandler ()
		{
			if (cb_getUserId == null)
				cb_getUserId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserId);
			return cb_getUserId;
		}

		/// <summary>
		/// Returns the managed `UserId` to Java as a newly created Java string.
		/// </summary>
		static IntPtr n_GetUserId (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UserId);
		}
#pragma warning restore 0169

		/// <summary>
		/// Copies the Java `getUserId` result into a managed string, or null when Java returns
		/// null.
		/// </summary>
		public virtual unsafe string? UserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getUserId' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler")] get {
				const string __id = "getUserId.()Ljava/lang/String;";
				// Virtual, argument-free call resolved through the cached method ID.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Takes the local reference, copies the text and frees the reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static Java getter; because its handler name is empty, a managed subclass cannot
		/// override it and Java never calls back into managed code for it. Each read calls Java
		/// again and returns a wrapper for whatever object Java hands back.
		/// </summary>
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? UserPresenceEvent {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.nexus']/class[@name='NexusEvent']/method[@name='getUserPresenceEvent' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getUserPresenceEvent", "()Lio/intercom/android/nexus/NexusEvent;", "")] get {
				const string __id = "getUserPresenceEvent.()Lio/intercom/android/nexus/NexusEvent;";
				// Static call, so no instance is passed and `null` stands for the empty argument
				// list.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Wraps the returned event and takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		///   <para>GetAdminIsTypingEvent</para>
		/// </summary>
		/// <java-name>
		/// getAdminIsTypingEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getAdminIsTypingEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetAdminIsTypingEvent (string? conversationId, string? adminId, string? adminName, string? adminAvatarUrl, string? userId)
		{
			// Each managed string becomes a Java string local reference; a null argument becomes a
			// null reference. These are created before `try`, so an exception while creating one
			// skips the cleanup in `finally`.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			var native_adminName = JNIEnv.NewString (adminName);
			var native_adminAvatarUrl = JNIEnv.NewString (adminAvatarUrl);
			var native_userId = JNIEnv.NewString (userId);
			// `try`/`finally` frees all five argument references whether the Java call returns or
			// throws.
			try {
				// Five slots whose order must match the five `String` parameters in the JNI
				// signature below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				__args [2] = new JniArgumentValue (native_adminName);
				__args [3] = new JniArgumentValue (native_adminAvatarUrl);
				__args [4] = new JniArgumentValue (native_userId);
				// Signature key for a static method taking five strings; it must match the Java
				// declaration or the method lookup fails.
				const string __id = "getAdminIsTypingEvent.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned event's reference is adopted here before `finally` runs, so
				// deleting the arguments does not affect the result.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleting the local references right away keeps them from piling up in the JNI
				// local reference table.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
				JNIEnv.DeleteLocalRef (native_adminName);
				JNIEnv.DeleteLocalRef (native_adminAvatarUrl);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		///   <para>GetAdminIsTypingNoteEvent</para>
		/// </summary>
		/// <java-name>
		/// getAdminIsTypingNoteEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getAdminIsTypingNoteEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetAdminIsTypingNoteEvent (string? conversationId, string? adminId, string? adminName, string? adminAvatarUrl, string? userId)
		{
			// Same conversion as the other five-string factory: each argument becomes a Java
			// string local reference, with null mapped to a null reference.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			var native_adminName = JNIEnv.NewString (adminName);
			var native_adminAvatarUrl = JNIEnv.NewString (adminAvatarUrl);
			var native_userId = JNIEnv.NewString (userId);
			// The `finally` below releases the five references on success and on exception.
			try {
				// Argument order follows the parameter order of the Java method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				__args [2] = new JniArgumentValue (native_adminName);
				__args [3] = new JniArgumentValue (native_adminAvatarUrl);
				__args [4] = new JniArgumentValue (native_userId);
				const string __id = "getAdminIsTypingNoteEvent.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result is owned by the returned wrapper; a null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees each argument reference once the call has returned.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
				JNIEnv.DeleteLocalRef (native_adminName);
				JNIEnv.DeleteLocalRef (native_adminAvatarUrl);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		///   <para>GetConversationAssignedEvent</para>
		/// </summary>
		/// <java-name>
		/// getConversationAssignedEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getConversationAssignedEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetConversationAssignedEvent (string? conversationId, string? adminId, string? assigneeId)
		{
			// Three managed strings become Java local references, passed in the same order as the
			// parameters.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			var native_assigneeId = JNIEnv.NewString (assigneeId);
			try {
				// Three slots for the three `String` parameters in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				__args [2] = new JniArgumentValue (native_assigneeId);
				const string __id = "getConversationAssignedEvent.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The wrapper takes over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the three argument references after the call, including when it throws.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
				JNIEnv.DeleteLocalRef (native_assigneeId);
			}
		}

		/// <summary>
		///   <para>GetConversationClosedEvent</para>
		/// </summary>
		/// <java-name>
		/// getConversationClosedEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getConversationClosedEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetConversationClosedEvent (string? conversationId, string? adminId)
		{
			// Two-argument factory: both strings are converted before the call and deleted in
			// `finally`.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			try {
				// Two slots: the conversation id first, then the admin id.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				const string __id = "getConversationClosedEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Ownership of the result passes to the wrapper before cleanup runs.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases both argument references.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
			}
		}

		/// <summary>
		///   <para>GetConversationReopenedEvent</para>
		/// </summary>
		/// <java-name>
		/// getConversationReopenedEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getConversationReopenedEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetConversationReopenedEvent (string? conversationId, string? adminId)
		{
			// Converts the two ids to Java strings; null ids are passed as null references.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			try {
				// Order must match the two-`String` signature below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				const string __id = "getConversationReopenedEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Returns the wrapped Java event, or null.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Argument references are local only to this call, so they are freed here.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
			}
		}

		/// <summary>
		///   <para>GetConversationSeenAdminEvent</para>
		/// </summary>
		/// <java-name>
		/// getConversationSeenAdminEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getConversationSeenAdminEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetConversationSeenAdminEvent (string? conversationId, string? userId)
		{
			// The second argument here is a user id; the JNI signature is identical to the
			// admin-id factories, so only the method name tells them apart.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_userId = JNIEnv.NewString (userId);
			try {
				// Two slots, in parameter order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_userId);
				const string __id = "getConversationSeenAdminEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Adopts the returned reference into a managed wrapper.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases both string references after the call.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		///   <para>GetConversationSeenEvent</para>
		/// </summary>
		/// <java-name>
		/// getConversationSeenEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getConversationSeenEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetConversationSeenEvent (string? conversationId, string? userId)
		{
			// Both ids are turned into Java strings that stay valid only for this call.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_userId = JNIEnv.NewString (userId);
			try {
				// Slot order: conversation id, then user id.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_userId);
				const string __id = "getConversationSeenEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned reference is owned by the wrapper from here on.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the argument references whatever the outcome of the call.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		///   <para>GetNewCommentEvent</para>
		/// </summary>
		/// <java-name>
		/// getNewCommentEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getNewCommentEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetNewCommentEvent (string? conversationId, string? userId)
		{
			// Converts the conversation id and user id to Java strings before the call.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_userId = JNIEnv.NewString (userId);
			try {
				// Two argument slots matching the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_userId);
				const string __id = "getNewCommentEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned event and takes ownership of it.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the argument references in `finally`.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		///   <para>GetNewNoteEvent</para>
		/// </summary>
		/// <java-name>
		/// getNewNoteEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getNewNoteEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetNewNoteEvent (string? conversationId, string? adminId)
		{
			// Converts the conversation id and admin id into Java local references.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_adminId = JNIEnv.NewString (adminId);
			try {
				// Slots follow the Java parameter order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_adminId);
				const string __id = "getNewNoteEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The wrapper adopts the result's local reference.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases both argument references.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_adminId);
			}
		}

		/// <summary>
		///   <para>GetSubscribeEvent</para>
		/// </summary>
		/// <java-name>
		/// getSubscribeEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getSubscribeEvent", "(Ljava/util/List;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetSubscribeEvent (global::System.Collections.Generic.IList<string?>? topics)
		{
			// Converts the managed list into a Java `List` local reference; a null `topics` gives
			// a null reference.
			var native_topics = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (topics);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A single slot holding the list reference.
				__args [0] = new JniArgumentValue (native_topics);
				const string __id = "getSubscribeEvent.(Ljava/util/List;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the event returned by Java and takes ownership of it.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes the list reference created above once the call is done.
				JNIEnv.DeleteLocalRef (native_topics);
				// Keeps `topics` reachable until after the Java call, so a Java-backed list's
				// handle stays valid while in use.
				GC.KeepAlive (topics);
			}
		}

		/// <summary>
		///   <para>GetUnsubscribeEvent</para>
		/// </summary>
		/// <java-name>
		/// getUnsubscribeEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getUnsubscribeEvent", "(Ljava/util/List;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetUnsubscribeEvent (global::System.Collections.Generic.IList<string?>? topics)
		{
			// Same list conversion as the subscribe factory; the Java method gets a
			// `java.util.List` of strings.
			var native_topics = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (topics);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// One argument: the list reference.
				__args [0] = new JniArgumentValue (native_topics);
				const string __id = "getUnsubscribeEvent.(Ljava/util/List;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned reference now belongs to the wrapper.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the temporary list reference.
				JNIEnv.DeleteLocalRef (native_topics);
				// Prevents `topics` from being collected before the Java call has finished using
				// it.
				GC.KeepAlive (topics);
			}
		}

		/// <summary>
		///   <para>getUserIsTypingEvent</para>
		/// </summary>
		/// <java-name>
		/// getUserIsTypingEvent
		/// </java-name>
		[global::Android.Runtime.Register ("getUserIsTypingEvent", "(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;", "")]
		public static unsafe global::IO.Intercom.Android.Nexus.NexusEvent? GetUserIsTypingEvent (string? conversationId, string? userId)
		{
			// Both ids are copied into Java strings for the call and freed afterwards.
			var native_conversationId = JNIEnv.NewString (conversationId);
			var native_userId = JNIEnv.NewString (userId);
			try {
				// Two slots, conversation id then user id.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_conversationId);
				__args [1] = new JniArgumentValue (native_userId);
				const string __id = "getUserIsTypingEvent.(Ljava/lang/String;Ljava/lang/String;)Lio/intercom/android/nexus/NexusEvent;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned event; a null result gives null.
				return global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Nexus.NexusEvent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the argument references on every exit path.
				JNIEnv.DeleteLocalRef (native_conversationId);
				JNIEnv.DeleteLocalRef (native_userId);
			}
		}

		/// <summary>
		/// Cached callback delegate for `toStringEncodedJsonObject`, created on first request.
		/// </summary>
		static Delegate? cb_toStringEncodedJsonObject;
#pragma warning disable 0169
		/// <summary>
		/// Handler named on `ToStringEncodedJsonObject`; it builds the delegate once.
		/// </summary>
		static Delegate GetToStringEncodedJsonObjectHandler ()
		{
			if (cb_toStringEncodedJsonObject == null)
				cb_toStringEncodedJsonObject = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToStringEncodedJsonObject);
			return cb_toStringEncodedJsonObject;
		}

		/// <summary>
		/// Calls the managed override and returns its string to Java as a new local reference.
		/// </summary>
		static IntPtr n_ToStringEncodedJsonObject (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<IO.Intercom.Android.Nexus.NexusEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ToStringEncodedJsonObject ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Serializes the event to a string by calling the Java method with virtual dispatch.
		/// </summary>
		[global::Android.Runtime.Register ("toStringEncodedJsonObject", "()Ljava/lang/String;", "GetToStringEncodedJsonObjectHandler")]
		public virtual unsafe string? ToStringEncodedJsonObject ()
		{
			const string __id = "toStringEncodedJsonObject.()Ljava/lang/String;";
			// Instance call with no arguments; the cached method ID is looked up by `__id`.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Copies the Java string into a managed string and frees the local reference.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Shared table that binds the JNI class name to this managed type and caches the method
		/// IDs looked up by every `__id` above. Every constructor, getter and factory in the class
		/// depends on it.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("io/intercom/android/nexus/NexusEvent", typeof (NexusEvent));
		/// <summary>
		/// Hands the same table to the base class so its machinery resolves members against this
		/// Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		/// <summary>
		/// Java class reference for this type, taken from the shared table.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type paired with the Java class in `_members`.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Hides the base `class_ref` so callers get this class's JNI class handle from the shared
		/// table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	}
}
