// Stand-in for Mono.Android (not on this host): android.media.AudioFormat, as bound signatures name it.
namespace Android.Media {

	public partial class AudioFormat : Java.Lang.Object {
	}
}
