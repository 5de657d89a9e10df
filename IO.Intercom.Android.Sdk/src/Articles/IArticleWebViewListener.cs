/*
 * Binds a Java listener that is told when an article web view starts loading, finishes loading,
 * fails to load or finds no article. Each method maps to a Java method without arguments or
 * result. The invoker handler named in each Register attribute lets Java code call a .NET
 * implementation.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Sdk.Articles {

	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk.articles']/interface[@name='ArticleWebViewListener']"
	[Register ("io/intercom/android/sdk/articles/ArticleWebViewListener", "", "IO.Intercom.Android.Sdk.Articles.IArticleWebViewListenerInvoker")]
	public partial interface IArticleWebViewListener : IJavaObject {

		/// <summary>
		/// Not-found is its own callback, separate from OnArticleLoadingError, so an implementation
		/// can react to a missing article differently from a failed load.
		/// </summary>
		[Register ("articleNotFound", "()V", "GetArticleNotFoundHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewListenerInvoker, IO.Intercom.Android.Sdk")]
		void ArticleNotFound ();

		[Register ("onArticleFinishedLoading", "()V", "GetOnArticleFinishedLoadingHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewListenerInvoker, IO.Intercom.Android.Sdk")]
		void OnArticleFinishedLoading ();

		[Register ("onArticleLoadingError", "()V", "GetOnArticleLoadingErrorHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewListenerInvoker, IO.Intercom.Android.Sdk")]
		void OnArticleLoadingError ();

		/// <summary>
		/// The Java name is onArticleStartedLoading. The .NET name keeps it, capitalised by the
		/// binding.
		/// </summary>
		[Register ("onArticleStartedLoading", "()V", "GetOnArticleStartedLoadingHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewListenerInvoker, IO.Intercom.Android.Sdk")]
		void OnArticleStartedLoading ();
	}
}
