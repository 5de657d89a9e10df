using Android.Runtime;

// The FIRST generated type is used to preserve assembly-level Java type mappings. Do not delete this.
// This one is for Com.Squareup.Otto.ThreadEnforcer

namespace Java.Interop {

	class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			// Both arrays are empty, so this registers no package prefixes and adds no extra
			// Java-to-.NET type resolvers.
			global::Java.Interop.TypeManager.RegisterPackages (
					new string [] { /* No package mappings are required. */ },
					new global::System.Converter<string, global::System.Type>[] { /* No additional mappings are required. */ });
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var lookup = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// Returns null when the Java type has no mapping, instead of resolving an empty type
			// name.
			return lookup == null ? null : global::System.Type.GetType (lookup);
		}

		public __TypeRegistrations () {}
	}
}
