// Stand-in for Mono.Android (not on this host): the Java boxes that bound signatures name.
namespace Java.Lang {

	public sealed partial class Boolean : Object {
	}

	public sealed partial class Integer : Object {
	}

	public sealed partial class Float : Object {
	}
}
