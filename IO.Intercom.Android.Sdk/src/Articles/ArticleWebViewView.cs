/*
 * Lets managed code call a Java object that implements the article web view's view interface, and
 * lets Java call a managed implementation of it. Calls from managed code look up each Java method
 * ID once per instance against the object's own class, turn any string argument into a Java
 * string, and invoke the method through JNI. Calls from Java arrive at the static n_ methods
 * through lazily built delegates, which find the managed peer, convert string arguments back and
 * call the interface method. The methods cover loading a URL, setting cookies, logging an
 * unregistered user, and showing the loading, content, error and not-found states.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Sdk.Articles {
	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk.articles']/interface[@name='ArticleWebViewView']"
	[global::Android.Runtime.Register ("io/intercom/android/sdk/articles/ArticleWebViewView", DoNotGenerateAcw=true)]
	internal class IArticleWebViewViewInvoker : global::Java.Lang.Object, IArticleWebViewView {

		/// <summary>
		/// Global reference to the wrapped object's runtime class, created in the constructor and
		/// freed in Dispose; every method ID is resolved against it.
		/// </summary>
		IntPtr class_ref;

		public static IArticleWebViewView GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IArticleWebViewView> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Checks the handle before the base constructor stores it, so a non-implementing
			// object fails with InvalidCastException naming both classes.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
						JNIEnv.GetClassNameFromInstance (handle), "io.intercom.android.sdk.articles.ArticleWebViewView"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the class reference once and clears it, so repeated disposal does not free
			// it again; the base object is disposed after.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IArticleWebViewViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class handle from GetObjectClass is local, so it is promoted to a global
			// reference before the local one is released.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Built on first request and reused; the runtime uses it to route Java's loadUrl call into
		/// n_LoadUrl_Ljava_lang_String_.
		/// </summary>
		static   Delegate cb_loadUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetLoadUrl_Ljava_lang_String_Handler ()
		{
			if (cb_loadUrl_Ljava_lang_String_ == null)
				cb_loadUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LoadUrl_Ljava_lang_String_);
			return cb_loadUrl_Ljava_lang_String_;
		}

		static void n_LoadUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IArticleWebViewView __this = global::Java.Lang.Object.GetObject<IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string is read into a managed string without taking ownership, because the
			// reference belongs to the Java caller.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.LoadUrl (p0);
		}
#pragma warning restore 0169

		IntPtr id_loadUrl_Ljava_lang_String_;
		public unsafe void LoadUrl (string? p0)
		{
			// The ID is looked up only while the field is still IntPtr.Zero; later calls reuse it.
			if (id_loadUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_loadUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "loadUrl", "(Ljava/lang/String;)V");
			// The managed string becomes a Java local reference held in a one-element stack
			// argument array, and it is deleted after the call returns so repeated calls do not
			// pile up local references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_loadUrl_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static   Delegate cb_logUserNotRegisteredError;
#pragma warning disable 0169
		static Delegate GetLogUserNotRegisteredErrorHandler ()
		{
			if (cb_logUserNotRegisteredError == null)
				cb_logUserNotRegisteredError = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_LogUserNotRegisteredError);
			return cb_logUserNotRegisteredError;
		}

		static void n_LogUserNotRegisteredError (IntPtr jnienv, IntPtr native__this)
		{
			// No-argument callbacks only need the managed peer, found without taking over the Java
			// caller's reference.
			global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LogUserNotRegisteredError ();
		}
#pragma warning restore 0169

		IntPtr id_logUserNotRegisteredError;
		public void LogUserNotRegisteredError ()
		{
			// Signature ()V means no parameters and a void result; the ID is cached after the
			// first lookup.
			if (id_logUserNotRegisteredError == IntPtr.Zero)
				id_logUserNotRegisteredError = JNIEnv.GetMethodID (class_ref, "logUserNotRegisteredError", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_logUserNotRegisteredError);
		}

		static   Delegate cb_setCookies_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCookies_Ljava_lang_String_Handler ()
		{
			if (cb_setCookies_Ljava_lang_String_ == null)
				cb_setCookies_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCookies_Ljava_lang_String_);
			return cb_setCookies_Ljava_lang_String_;
		}

		static void n_SetCookies_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IArticleWebViewView __this = global::Java.Lang.Object.GetObject<IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Hands the converted string to the managed implementation of SetCookies.
			__this.SetCookies (p0);
		}
#pragma warning restore 0169

		IntPtr id_setCookies_Ljava_lang_String_;
		/// <summary>
		/// Same marshalling as LoadUrl: a Java string local reference is built, passed as the
		/// single argument and deleted after the call.
		/// </summary>
		public unsafe void SetCookies (string? p0)
		{
			if (id_setCookies_Ljava_lang_String_ == IntPtr.Zero)
				id_setCookies_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCookies", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setCookies_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static   Delegate cb_showArticleNotFoundError;
#pragma warning disable 0169
		static Delegate GetShowArticleNotFoundErrorHandler ()
		{
			if (cb_showArticleNotFoundError == null)
				cb_showArticleNotFoundError = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowArticleNotFoundError);
			return cb_showArticleNotFoundError;
		}

		static void n_ShowArticleNotFoundError (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowArticleNotFoundError ();
		}
#pragma warning restore 0169

		IntPtr id_showArticleNotFoundError;
		/// <summary>
		/// Each of the remaining show methods repeats this pattern: a cached ID, then a void call
		/// with no arguments on the wrapped object.
		/// </summary>
		public void ShowArticleNotFoundError ()
		{
			if (id_showArticleNotFoundError == IntPtr.Zero)
				id_showArticleNotFoundError = JNIEnv.GetMethodID (class_ref, "showArticleNotFoundError", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showArticleNotFoundError);
		}

		static   Delegate cb_showContent;
#pragma warning disable 0169
		static Delegate GetShowContentHandler ()
		{
			if (cb_showContent == null)
				cb_showContent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowContent);
			return cb_showContent;
		}

		static void n_ShowContent (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowContent ();
		}
#pragma warning restore 0169

		IntPtr id_showContent;
		public void ShowContent ()
		{
			if (id_showContent == IntPtr.Zero)
				id_showContent = JNIEnv.GetMethodID (class_ref, "showContent", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showContent);
		}

		static   Delegate cb_showError;
#pragma warning disable 0169
		static Delegate GetShowErrorHandler ()
		{
			// Built lazily like the other callback delegates and shared by every instance.
			if (cb_showError == null)
				cb_showError = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowError);
			return cb_showError;
		}

		static void n_ShowError (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowError ();
		}
#pragma warning restore 0169

		IntPtr id_showError;
		public void ShowError ()
		{
			if (id_showError == IntPtr.Zero)
				id_showError = JNIEnv.GetMethodID (class_ref, "showError", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showError);
		}

		static   Delegate cb_showLoadingState;
#pragma warning disable 0169
		static Delegate GetShowLoadingStateHandler ()
		{
			if (cb_showLoadingState == null)
				cb_showLoadingState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ShowLoadingState);
			return cb_showLoadingState;
		}

		/// <summary>
		/// Java's showLoadingState call ends here and is passed on to the managed implementation.
		/// </summary>
		static void n_ShowLoadingState (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowLoadingState ();
		}
#pragma warning restore 0169

		IntPtr id_showLoadingState;
		public void ShowLoadingState ()
		{
			if (id_showLoadingState == IntPtr.Zero)
				id_showLoadingState = JNIEnv.GetMethodID (class_ref, "showLoadingState", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_showLoadingState);
		}

		/// <summary>
		/// Peer-member table keyed by the Java interface name; java_class_ref takes the interface
		/// class from it for Validate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/sdk/articles/ArticleWebViewView", typeof (IArticleWebViewViewInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Unlike the class wrappers, the threshold class here is the object's own runtime class
		/// held in class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
