// Stand-in for Otto's Java class com.squareup.otto.ThreadEnforcer (not on this host): the two
// enforcers the binding reads, as two distinct Java objects.
namespace com.squareup.otto {

	public static partial class ThreadEnforcer {

		public static readonly object ANY = new object ();

		public static readonly object MAIN = new object ();
	}
}
