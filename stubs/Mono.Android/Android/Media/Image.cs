// Stand-in for Mono.Android (not on this host): android.media.Image, as bound signatures name it.
namespace Android.Media {

	public partial class Image : Java.Lang.Object {
	}
}
