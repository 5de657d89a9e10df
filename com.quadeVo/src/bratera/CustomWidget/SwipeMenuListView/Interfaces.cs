/*
 * Single-method interface reporting a click on an item of a swipe menu view.
 */
namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView {

	public interface Interfaces {
		void OnItemClick(SwipeMenuView view, SwipeMenu menu, int index);
	}
}
