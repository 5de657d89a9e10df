// Stand-in for Mono.Android (not on this host): android.webkit.WebViewClient, as a base of bound classes.
using System;
using Android.Runtime;

namespace Android.Webkit {

	public partial class WebViewClient : Java.Lang.Object {

		protected WebViewClient (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
