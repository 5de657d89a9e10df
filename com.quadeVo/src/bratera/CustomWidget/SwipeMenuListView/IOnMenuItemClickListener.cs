/*
 * Callback for a click on a swipe menu item, given list position and item index.
 */
namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView {

	public interface IOnMenuItemClickListener {
		bool OnMenuItemClick(int position, SwipeMenu menu, int index);
	}
}
