/*
 * Single callback that receives a SwipeMenu to fill with its items.
 */
namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView {
    public interface ISwipeMenuCreator {
		void Create(SwipeMenu menu);
	}
}
