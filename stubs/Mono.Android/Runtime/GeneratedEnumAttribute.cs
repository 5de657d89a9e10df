// Stand-in for Mono.Android (not on this host): marks an int that Java sees as a bound enum.
using System;

namespace Android.Runtime {

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed partial class GeneratedEnumAttribute : Attribute {
	}
}
