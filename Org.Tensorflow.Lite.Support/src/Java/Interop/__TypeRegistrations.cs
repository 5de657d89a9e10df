using System;

// This file is a generated file and can't be modified
#pragma warning disable 1591

namespace Java.Interop {
	class __TypeRegistrations {
		// Empty-list
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new string[] { },
				new Converter<string, Type> [] { }
			);
		}

		/// <summary>
		/// Returns null when javaType has no entry in mappings, and also when Type.GetType cannot
		/// resolve the name.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			return Type.GetType (t);
		}
	}
}
#pragma warning restore 1591
