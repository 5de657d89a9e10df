// Stand-in for Mono.Android (not on this host): Java.Lang.Object, the managed peer of a Java object.
// Its Handle is a JNI handle of the stand-in VM (Java.Interop.JniVM): to the stand-in Java object it
// wraps, or, when no stand-in Java class makes one, to the peer itself.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang {

	public partial class Object : IJavaObject, IDisposable {

		IntPtr handle;

		public Object ()
		{
			handle = JniVM.NewRef (this, GCHandleType.Weak);
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		~Object ()
		{
			Dispose (false);
		}

		public IntPtr Handle {
			get { return handle; }
		}

		public virtual JniPeerMembers JniPeerMembers {
			get { return null; }
		}

		protected virtual IntPtr ThresholdClass {
			get { return IntPtr.Zero; }
		}

		protected virtual System.Type ThresholdType {
			get { return typeof (Object); }
		}

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				return;
			var target = JniVM.Target (value);
			handle = target == JniVM.NewPeer ? JniVM.NewRef (this, GCHandleType.Weak) : JniVM.Bind (target, this);
			JniVM.Release (value, transfer);
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer)
			where T : class, IJavaObject
		{
			var target = JniVM.Target (handle);
			if (target == null)
				return null;
			var peer = JniVM.GetPeer (target, typeof (T), handle);
			JniVM.Release (handle, transfer);
			return (T) (object) peer;
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
			where T : class, IJavaObject
		{
			return GetObject<T> (handle, transfer);
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			JniVM.DeleteRef (handle);
			handle = IntPtr.Zero;
		}
	}
}
