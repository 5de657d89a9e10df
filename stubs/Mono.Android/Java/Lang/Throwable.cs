// Stand-in for Mono.Android (not on this host): Java exceptions, which reach .NET code as exceptions.
namespace Java.Lang {

	public partial class Throwable : System.Exception {

		public Throwable (string message)
			: base (message)
		{
		}
	}

	public partial class Exception : Throwable {

		public Exception (string message)
			: base (message)
		{
		}
	}

	public partial class RuntimeException : Exception {

		public RuntimeException (string message)
			: base (message)
		{
		}
	}

	public partial class IllegalArgumentException : RuntimeException {

		public IllegalArgumentException (string message)
			: base (message)
		{
		}
	}
}
