/*
 * Binds a Java view interface for an article web view. Its methods load a URL, set cookies from
 * one string, log a not-registered user error, and switch the view among loading, content,
 * not-found and error states. Each Register attribute gives the Java method name, its JNI
 * signature and the invoker handler used when Java calls into a .NET implementation.
 */
using System;
using Android.Runtime;

namespace IO.Intercom.Android.Sdk.Articles {

	// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk.articles']/interface[@name='ArticleWebViewView']"
	[Register ("io/intercom/android/sdk/articles/ArticleWebViewView", "", "IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker")]
	public partial interface IArticleWebViewView : IJavaObject {

		/// <summary>
		/// The signature (Ljava/lang/String;)V takes one Java string and returns nothing. The
		/// parameter is declared nullable here, as it is in SetCookies.
		/// </summary>
		[Register ("loadUrl", "(Ljava/lang/String;)V", "GetLoadUrl_Ljava_lang_String_Handler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void LoadUrl (string? p0);

		[Register ("logUserNotRegisteredError", "()V", "GetLogUserNotRegisteredErrorHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void LogUserNotRegisteredError ();

		/// <summary>
		/// The cookies arrive as a single string, not a collection. Any splitting into separate
		/// cookies is left to the implementation.
		/// </summary>
		[Register ("setCookies", "(Ljava/lang/String;)V", "GetSetCookies_Ljava_lang_String_Handler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void SetCookies (string? p0);

		/// <summary>
		/// Distinct from ShowError, so a missing article and a general failure can be shown
		/// differently.
		/// </summary>
		[Register ("showArticleNotFoundError", "()V", "GetShowArticleNotFoundErrorHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void ShowArticleNotFoundError ();

		[Register ("showContent", "()V", "GetShowContentHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void ShowContent ();

		[Register ("showError", "()V", "GetShowErrorHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void ShowError ();

		/// <summary>
		/// Like the other show methods, this takes no arguments. Which state is visible depends
		/// only on which of these methods was called.
		/// </summary>
		[Register ("showLoadingState", "()V", "GetShowLoadingStateHandler:IO.Intercom.Android.Sdk.Articles.IArticleWebViewViewInvoker, IO.Intercom.Android.Sdk")]
		void ShowLoadingState ();
	}
}
