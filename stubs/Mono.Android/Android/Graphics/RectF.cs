// Stand-in for Mono.Android (not on this host): android.graphics.RectF, as bound signatures name it.
namespace Android.Graphics {

	public partial class RectF : Java.Lang.Object {
	}
}
