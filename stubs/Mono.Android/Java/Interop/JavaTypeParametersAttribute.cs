// Stand-in for Java.Interop (part of Mono.Android, not on this host): the Java generic parameters of a bound type.
using System;

namespace Java.Interop {

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
	public sealed partial class JavaTypeParametersAttribute : Attribute {

		public JavaTypeParametersAttribute (string [] typeParameters)
		{
			TypeParameters = typeParameters;
		}

		public string [] TypeParameters { get; }
	}
}
