// Stand-in for Mono.Android (not on this host): the conversions of .NET lists, maps and arrays to and
// from Java ones. On the stand-in VM a Java list, map or array is held as a .NET one, copied on the way.
using System.Collections.Generic;
using System;
using Java.Interop;

namespace Android.Runtime {

	public partial class JavaList<T> {

		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var list = (IEnumerable<T>) JniVM.Target (handle);
			JniVM.Release (handle, transfer);
			return list == null ? null : new List<T> (list);
		}

		public static IntPtr ToLocalJniHandle (IList<T> items)
		{
			return items == null ? IntPtr.Zero : JniVM.NewRef (new List<T> (items));
		}
	}

	public partial class JavaDictionary<K, V> {

		public static IDictionary<K, V> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var map = (IDictionary<K, V>) JniVM.Target (handle);
			JniVM.Release (handle, transfer);
			return map == null ? null : new Dictionary<K, V> (map);
		}

		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary)
		{
			return dictionary == null ? IntPtr.Zero : JniVM.NewRef (new Dictionary<K, V> (dictionary));
		}
	}

	public partial class JavaArray<T> {

		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			var array = (T []) JniVM.Target (handle);
			JniVM.Release (handle, transfer);
			return (T []) array?.Clone ();
		}

		public static IntPtr ToLocalJniHandle (IList<T> value)
		{
			if (value == null)
				return IntPtr.Zero;
			var array = new T [value.Count];
			value.CopyTo (array, 0);
			return JniVM.NewRef (array);
		}
	}
}
