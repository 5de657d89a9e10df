// Stand-in for Mono.Android (not on this host): Java I/O exceptions.
namespace Java.IO {

	public partial class IOException : Java.Lang.Exception {

		public IOException (string message)
			: base (message)
		{
		}
	}

	public partial class FileNotFoundException : IOException {

		public FileNotFoundException (string message)
			: base (message)
		{
		}
	}
}
