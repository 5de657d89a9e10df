// Stand-in for Mono.Android (not on this host): java.util.HashMap, as a base of bound classes.
using System;
using Android.Runtime;

namespace Java.Util {

	public partial class HashMap : Java.Lang.Object {

		protected HashMap (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
