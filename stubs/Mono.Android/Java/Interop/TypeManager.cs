// Stand-in for Java.Interop (part of Mono.Android, not on this host): the Java-to-.NET type mappings
// that a binding registers. The stand-in VM finds bound types by their [Register] names, so the
// extra package mappings are not kept.
using System;

namespace Java.Interop {

	public static partial class TypeManager {

		public static void RegisterPackages (string [] packages, Converter<string, Type> [] lookups)
		{
		}

		// Each mapping reads "java/type:Managed.Type, Assembly".
		public static string LookupTypeMapping (string [] mappings, string javaType)
		{
			foreach (var mapping in mappings)
				if (mapping.StartsWith (javaType + ":", StringComparison.Ordinal))
					return mapping.Substring (javaType.Length + 1);
			return null;
		}
	}
}
