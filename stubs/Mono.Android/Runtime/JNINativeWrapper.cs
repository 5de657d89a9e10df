// Stand-in for Mono.Android (not on this host): the wrapper put around a delegate that Java calls.
// There is no native boundary here to guard, so the delegate is handed back as it is.
using System;

namespace Android.Runtime {

	public static partial class JNINativeWrapper {

		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}
}
