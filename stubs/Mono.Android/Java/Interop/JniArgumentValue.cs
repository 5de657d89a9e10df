// Stand-in for Java.Interop (part of Mono.Android, not on this host): one JNI call argument, read by
// the stand-in VM by the type the JNI signature gives.
using System;
using System.Runtime.InteropServices;

namespace Java.Interop {

	[StructLayout (LayoutKind.Explicit)]
	public partial struct JniArgumentValue {

		[FieldOffset (0)] internal bool z;
		[FieldOffset (0)] internal sbyte b;
		[FieldOffset (0)] internal char c;
		[FieldOffset (0)] internal short s;
		[FieldOffset (0)] internal int i;
		[FieldOffset (0)] internal long j;
		[FieldOffset (0)] internal float f;
		[FieldOffset (0)] internal double d;
		[FieldOffset (0)] internal IntPtr l;

		public JniArgumentValue (bool value) { this = default; z = value; }
		public JniArgumentValue (int value) { this = default; i = value; }
		public JniArgumentValue (long value) { this = default; j = value; }
		public JniArgumentValue (float value) { this = default; f = value; }
		public JniArgumentValue (IntPtr value) { this = default; l = value; }
	}
}
