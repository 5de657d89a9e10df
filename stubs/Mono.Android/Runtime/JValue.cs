// Stand-in for Mono.Android (not on this host): one JNI call argument, laid out as Java.Interop's
// JniArgumentValue so the stand-in VM reads both alike.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime {

	[StructLayout (LayoutKind.Explicit)]
	public partial struct JValue {

		[FieldOffset (0)] long value;

		public JValue (IntPtr value)
		{
			this.value = (long) value;
		}

		public JValue (IJavaObject value)
			: this (value == null ? IntPtr.Zero : value.Handle)
		{
		}
	}
}
