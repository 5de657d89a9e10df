// Stand-in for Mono.Android (not on this host): android.graphics.PointF, as bound signatures name it.
namespace Android.Graphics {

	public partial class PointF : Java.Lang.Object {
	}
}
