// Stand-in for Mono.Android (not on this host): a managed object with a Java object behind it.
using System;

namespace Android.Runtime {

	public partial interface IJavaObject : IDisposable {

		IntPtr Handle { get; }
	}
}
