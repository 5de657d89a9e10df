// Stand-in for Mono.Android (not on this host): org.json.JSONObject, as bound signatures name it.
namespace Org.Json {

	public partial class JSONObject : Java.Lang.Object {
	}
}
