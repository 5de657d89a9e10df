// Stand-in for Mono.Android (not on this host): android.media.AudioRecord, as bound signatures name it.
namespace Android.Media {

	public partial class AudioRecord : Java.Lang.Object {
	}
}
