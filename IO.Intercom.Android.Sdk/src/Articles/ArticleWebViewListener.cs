/*
 * Lets managed code both call and receive the four no-argument article loading callbacks of a Java
 * listener interface. The invoker wraps a Java object that implements the interface, and each
 * managed call looks up and caches the Java method ID, then calls it through JNI. In the other
 * direction, the static n_ methods are entry points Java uses to reach a managed implementation,
 * found through cached delegates. The implementor is a Java object whose callbacks raise plain
 * EventHandler fields with the stored sender, so listeners can be attached as events.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Intercom.Android.Sdk.Articles {
	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk.articles']/interface[@name='ArticleWebViewListener']"
	[global::Android.Runtime.Register ("io/intercom/android/sdk/articles/ArticleWebViewListener", DoNotGenerateAcw=true)]
	internal class IArticleWebViewListenerInvoker : global::Java.Lang.Object, IArticleWebViewListener {

		/// <summary>
		/// Global reference to the runtime class of the wrapped object rather than the interface,
		/// so method lookups resolve against the concrete class; owned by this instance and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static IArticleWebViewListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IArticleWebViewListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so a handle to an object that does
		/// not implement the interface is rejected with InvalidCastException instead of being
		/// wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
						JNIEnv.GetClassNameFromInstance (handle), "io.intercom.android.sdk.articles.ArticleWebViewListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field makes a second Dispose skip the delete, so the global reference is
			// never freed twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IArticleWebViewListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that stops being valid once the current JNI
			// frame ends; promoting it to a global one and dropping the local keeps class_ref
			// usable for the object's lifetime.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Built once on first request and shared by all instances; Java reaches n_ArticleNotFound
		/// through it, and the other three callbacks follow the same scheme.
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
			// DoNotTransfer because the reference belongs to the Java caller; the managed peer is
			// looked up and its implementation run.
			global::Java.Lang.Object.GetObject<IArticleWebViewListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ArticleNotFound ();
		}
#pragma warning restore 0169

		IntPtr id_articleNotFound;
		public void ArticleNotFound ()
		{
			// IntPtr.Zero marks a method ID not yet looked up; after the first call the cached ID
			// is reused, and the same holds for the other three callbacks.
			if (id_articleNotFound == IntPtr.Zero)
				id_articleNotFound = JNIEnv.GetMethodID (class_ref, "articleNotFound", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_articleNotFound);
		}

		static   Delegate cb_onArticleFinishedLoading;
#pragma warning disable 0169
		static Delegate GetOnArticleFinishedLoadingHandler ()
		{
			if (cb_onArticleFinishedLoading == null)
				cb_onArticleFinishedLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnArticleFinishedLoading);
			return cb_onArticleFinishedLoading;
		}

		static void n_OnArticleFinishedLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<IArticleWebViewListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnArticleFinishedLoading ();
		}
#pragma warning restore 0169

		IntPtr id_onArticleFinishedLoading;
		public void OnArticleFinishedLoading ()
		{
			if (id_onArticleFinishedLoading == IntPtr.Zero)
				id_onArticleFinishedLoading = JNIEnv.GetMethodID (class_ref, "onArticleFinishedLoading", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onArticleFinishedLoading);
		}

		static   Delegate cb_onArticleLoadingError;
#pragma warning disable 0169
		static Delegate GetOnArticleLoadingErrorHandler ()
		{
			if (cb_onArticleLoadingError == null)
				cb_onArticleLoadingError = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnArticleLoadingError);
			return cb_onArticleLoadingError;
		}

		static void n_OnArticleLoadingError (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<IArticleWebViewListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnArticleLoadingError ();
		}
#pragma warning restore 0169

		IntPtr id_onArticleLoadingError;
		public void OnArticleLoadingError ()
		{
			if (id_onArticleLoadingError == IntPtr.Zero)
				id_onArticleLoadingError = JNIEnv.GetMethodID (class_ref, "onArticleLoadingError", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onArticleLoadingError);
		}

		static   Delegate cb_onArticleStartedLoading;
#pragma warning disable 0169
		static Delegate GetOnArticleStartedLoadingHandler ()
		{
			if (cb_onArticleStartedLoading == null)
				cb_onArticleStartedLoading = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnArticleStartedLoading);
			return cb_onArticleStartedLoading;
		}

		static void n_OnArticleStartedLoading (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<IArticleWebViewListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnArticleStartedLoading ();
		}
#pragma warning restore 0169

		IntPtr id_onArticleStartedLoading;
		public void OnArticleStartedLoading ()
		{
			if (id_onArticleStartedLoading == IntPtr.Zero)
				id_onArticleStartedLoading = JNIEnv.GetMethodID (class_ref, "onArticleStartedLoading", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onArticleStartedLoading);
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/sdk/articles/ArticleWebViewListener", typeof (IArticleWebViewListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk.articles']/interface[@name='ArticleWebViewListener']"
	[Register ("mono/io/intercom/android/sdk/articles/ArticleWebViewListenerImplementor")]
	internal sealed class IArticleWebViewListenerImplementor : global::Java.Lang.Object, IArticleWebViewListener {

		/// <summary>
		/// Passed as the sender of every raised event; it is whatever object the implementor was
		/// created for.
		/// </summary>
		object sender;

		/// <summary>
		/// Creates the Java object with its no-argument constructor in two steps:
		/// StartCreateInstance allocates it and hands over a local reference, and
		/// FinishCreateInstance runs the constructor once the managed wrapper owns that handle.
		/// </summary>
		public IArticleWebViewListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/io/intercom/android/sdk/articles/ArticleWebViewListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public System.EventHandler ArticleNotFoundHandler;
		public void ArticleNotFound ()
		{
			// The handler is copied to a local first so it cannot turn null between the check and
			// the call if another thread removes it; each callback sends an empty EventArgs.
			var __h = ArticleNotFoundHandler;
			if (__h != null)
				__h (sender, new System.EventArgs ());
		}

		public System.EventHandler OnArticleFinishedLoadingHandler;
		public void OnArticleFinishedLoading ()
		{
			var __h = OnArticleFinishedLoadingHandler;
			if (__h != null)
				__h (sender, new System.EventArgs ());
		}

		public System.EventHandler OnArticleLoadingErrorHandler;
		public void OnArticleLoadingError ()
		{
			var __h = OnArticleLoadingErrorHandler;
			if (__h != null)
				__h (sender, new System.EventArgs ());
		}

		public System.EventHandler OnArticleStartedLoadingHandler;
		public void OnArticleStartedLoading ()
		{
			var __h = OnArticleStartedLoadingHandler;
			if (__h != null)
				__h (sender, new System.EventArgs ());
		}

		/// <summary>
		/// True only when none of the four handler fields is set, letting a caller tell that the
		/// implementor no longer forwards anything.
		/// </summary>
		internal static bool __IsEmpty (IArticleWebViewListenerImplementor value)
		{
			return value.ArticleNotFoundHandler == null && value.OnArticleFinishedLoadingHandler == null && value.OnArticleLoadingErrorHandler == null && value.OnArticleStartedLoadingHandler == null;
		}
	}

}
