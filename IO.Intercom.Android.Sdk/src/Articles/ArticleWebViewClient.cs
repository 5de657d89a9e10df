/*
 * Wraps an existing Java web view client class so managed code can hold and pass its instances. It
 * adds no methods of its own and relies on the shared peer-member table for class lookup.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Sdk.Articles {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.sdk.articles']/class[@name='ArticleWebViewClient']"
	[global::Android.Runtime.Register ("io/intercom/android/sdk/articles/ArticleWebViewClient", DoNotGenerateAcw=true)]
	public class ArticleWebViewClient : global::Android.Webkit.WebViewClient {
		
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping a Java object that already exists; transfer says whether this wrapper
		/// takes over the given reference.
		/// </summary>
		protected ArticleWebViewClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("io/intercom/android/sdk/articles/ArticleWebViewClient", typeof (ArticleWebViewClient));
	}
}
