// Stand-in for Mono.Android (not on this host): the member table of a bound Java class.
using System;
using Java.Interop;

namespace Android.Runtime {

	public partial class XAPeerMembers : JniPeerMembers {

		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType)
			: base (jniPeerTypeName, managedPeerType)
		{
		}
	}
}
