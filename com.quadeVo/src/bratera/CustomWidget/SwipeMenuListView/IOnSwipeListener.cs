/*
 * Callbacks raised when a swipe gesture starts and ends on a list position.
 */
namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView {

	public interface IOnSwipeListener {
		void OnSwipeStart(int position);
		void OnSwipeEnd(int position);
	}
}
