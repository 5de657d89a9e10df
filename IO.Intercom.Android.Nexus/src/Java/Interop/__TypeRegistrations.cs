/*
 * Registers an empty set of Java packages with TypeManager; Lookup maps a Java type name through a
 * mapping table to a .NET Type, or returns null.
 */
using Java.Interop;

namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{},
					new System.Converter<string, System.Type> [] {
					});
		}

		static System.Type? Lookup (string[] mappings, string javaType)
		{
			string? t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null) {
				return null;
			}
			return System.Type.GetType (t);
		}
	}
}
