// Stand-in for Mono.Android (not on this host): java.nio buffers, as bound signatures name them.
namespace Java.Nio {

	public abstract partial class ByteBuffer : Java.Lang.Object {
	}

	public abstract partial class MappedByteBuffer : ByteBuffer {
	}
}
