// Stand-in for Java.Interop (part of Mono.Android, not on this host): a wrapper seen as another bound
// type of the Java object it wraps.
using Android.Runtime;

namespace Java.Interop {

	public static class JavaObjectExtensions {

		public static TResult JavaCast<TResult> (this IJavaObject instance)
			where TResult : class, IJavaObject
		{
			if (instance == null || instance is TResult)
				return instance as TResult;
			return Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
		}
	}
}
