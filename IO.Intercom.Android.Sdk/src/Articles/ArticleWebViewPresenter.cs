/*
 * Wraps a Java presenter class for the article web view so it can be created and driven from
 * managed code and subclassed there. The constructor builds the Java object from a view, two
 * strings and a boxed Boolean, marshalling each through JNI. Each of the five public methods
 * forwards to the matching Java method, while the n_ entry points, reached through the cached
 * delegates named in the Register attributes, let Java calls land on managed overrides. All
 * lookups go through the one static _members table for the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Sdk.Articles {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']"
	[global::Android.Runtime.Register ("io/intercom/android/sdk/articles/ArticleWebViewPresenter", DoNotGenerateAcw=true)]
	public class ArticleWebViewPresenter : global::Java.Lang.Object {
		
		/// <summary>
		/// JNI handle of the Java class itself, as held by the shared peer-member table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base object which Java class and managed type
		/// this wrapper stands for, so calls from a managed subclass can be told apart from calls
		/// on this type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used to wrap a Java presenter that already exists; transfer says whether this wrapper
		/// takes over the given reference.
		/// </summary>
		protected ArticleWebViewPresenter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/constructor[@name='ArticleWebViewPresenter' and count(parameter)=4 and parameter[1][@type='io.intercom.android.sdk.articles.ArticleWebViewView'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Boolean']]"
		[Register (".ctor", "(Lio/intercom/android/sdk/articles/ArticleWebViewView;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;)V", "")]
		public unsafe ArticleWebViewPresenter (global::IO.Intercom.Android.Sdk.Articles.IArticleWebViewView? articleWebViewView, string? baseUrl, string? articleId, global::Java.Lang.Boolean? isUserRegistered)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when the runtime builds this managed object for an
			// existing Java instance, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Lio/intercom/android/sdk/articles/ArticleWebViewView;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Boolean;)V";
			// These Java strings are local references created here, so the finally block deletes
			// them whether or not construction succeeds.
			IntPtr native_baseUrl = JNIEnv.NewString (baseUrl);
			IntPtr native_articleId = JNIEnv.NewString (articleId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null view or Boolean reaches Java as a null reference; otherwise the wrapper's
				// handle is passed.
				__args [0] = new JniArgumentValue ((articleWebViewView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) articleWebViewView).Handle);
				__args [1] = new JniArgumentValue (native_baseUrl);
				__args [2] = new JniArgumentValue (native_articleId);
				__args [3] = new JniArgumentValue ((isUserRegistered == null) ? IntPtr.Zero : ((global::Java.Lang.Object) isUserRegistered).Handle);
				// The runtime type is passed so that a managed subclass, not only this class, gets
				// a matching Java instance; the new object arrives as a local reference that
				// SetHandle takes over, and FinishCreateInstance then runs the Java constructor
				// with the same four arguments.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_baseUrl);
				JNIEnv.DeleteLocalRef (native_articleId);
				// Keeps the managed wrappers reachable until the JNI calls are done, so their
				// handles cannot be released while Java is still using them.
				GC.KeepAlive (articleWebViewView);
				GC.KeepAlive (isUserRegistered);
			}
		}

		/// <summary>
		/// Cached once and named by the Register attribute on ArticleNotFound, so the runtime can
		/// route a Java call on a subclass instance to the managed override; the other four
		/// callbacks follow the same scheme.
		/// </summary>
		static   Delegate cb_articleNotFound;
#pragma warning disable 0169
		static Delegate GetArticleNotFoundHandler ()
		{
			if (cb_articleNotFound == null)
				cb_articleNotFound = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ArticleNotFound);
			return cb_articleNotFound;
		}

		static void n_ArticleNotFound (IntPtr jnienv, IntPtr native__this)
		{
			// The Java caller keeps its reference, so DoNotTransfer is used; the call dispatches
			// virtually and so reaches any managed override.
			global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ArticleNotFound ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/method[@name='articleNotFound' and count(parameter)=0]"
		[Register ("articleNotFound", "()V", "GetArticleNotFoundHandler")]
		public virtual unsafe void ArticleNotFound ()
		{
			// The id joins the Java method name and its JNI signature, here no arguments and a
			// void return; the peer-member table uses it to find and cache the method.
			const string __id = "articleNotFound.()V";
			// When this object is a managed subclass, the Java method is called non-virtually so
			// an override that calls the base method does not loop back into itself.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static   Delegate cb_onUiLoad;
#pragma warning disable 0169
		static Delegate GetOnUiLoadHandler ()
		{
			if (cb_onUiLoad == null)
				cb_onUiLoad = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnUiLoad);
			return cb_onUiLoad;
		}

		static void n_OnUiLoad (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnUiLoad ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/method[@name='onUiLoad' and count(parameter)=0]"
		[Register ("onUiLoad", "()V", "GetOnUiLoadHandler")]
		public virtual unsafe void OnUiLoad ()
		{
			// Same forwarding as ArticleNotFound, for the UI load notification.
			const string __id = "onUiLoad.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static   Delegate cb_onWebViewError;
#pragma warning disable 0169
		static Delegate GetOnWebViewErrorHandler ()
		{
			if (cb_onWebViewError == null)
				cb_onWebViewError = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnWebViewError);
			return cb_onWebViewError;
		}

		static void n_OnWebViewError (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnWebViewError ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/method[@name='onWebViewError' and count(parameter)=0]"
		[Register ("onWebViewError", "()V", "GetOnWebViewErrorHandler")]
		public virtual unsafe void OnWebViewError ()
		{
			// Same forwarding as ArticleNotFound, for the web view error callback.
			const string __id = "onWebViewError.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static   Delegate cb_onWebViewFinishedLoading;
#pragma warning disable 0169
		static Delegate GetOnWebViewFinishedLoadingHandler ()
		{
			if (cb_onWebViewFinishedLoading == null)
				cb_onWebViewFinishedLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnWebViewFinishedLoading);
			return cb_onWebViewFinishedLoading;
		}

		static void n_OnWebViewFinishedLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnWebViewFinishedLoading ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/method[@name='onWebViewFinishedLoading' and count(parameter)=0]"
		[Register ("onWebViewFinishedLoading", "()V", "GetOnWebViewFinishedLoadingHandler")]
		public virtual unsafe void OnWebViewFinishedLoading ()
		{
			// Same forwarding as ArticleNotFound, for the finished-loading callback.
			const string __id = "onWebViewFinishedLoading.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static   Delegate cb_onWebViewStartedLoading;
#pragma warning disable 0169
		static Delegate GetOnWebViewStartedLoadingHandler ()
		{
			if (cb_onWebViewStartedLoading == null)
				cb_onWebViewStartedLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnWebViewStartedLoading);
			return cb_onWebViewStartedLoading;
		}

		static void n_OnWebViewStartedLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter __this = global::Java.Lang.Object.GetObject<global::IO.Intercom.Android.Sdk.Articles.ArticleWebViewPresenter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnWebViewStartedLoading ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewPresenter']/method[@name='onWebViewStartedLoading' and count(parameter)=0]"
		[Register ("onWebViewStartedLoading", "()V", "GetOnWebViewStartedLoadingHandler")]
		public virtual unsafe void OnWebViewStartedLoading ()
		{
			// Same forwarding as ArticleNotFound, for the started-loading callback.
			const string __id = "onWebViewStartedLoading.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// The single peer-member table for the Java class; every constructor and method call above
		/// looks up its JNI members through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/sdk/articles/ArticleWebViewPresenter", typeof (ArticleWebViewPresenter));
	}
}
