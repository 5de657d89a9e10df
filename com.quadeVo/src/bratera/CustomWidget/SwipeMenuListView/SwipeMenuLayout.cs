using Android.Views;
using Android.Widget;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    /// <summary>
    /// A list row: the content view over its menu view. A horizontal swipe to the left slides the
    /// content by the swiped distance (at most the menu width); on release the menu opens when more
    /// than half of it shows, else it closes.
    /// </summary>
    public class SwipeMenuLayout : FrameLayout
    {
        private float downX;
        private bool isOpen;

        public View ContentView { get; private set; }

        public SwipeMenuView MenuView { get; private set; }

        public SwipeMenuLayout(View contentView, SwipeMenuView menuView) : base(contentView.Context)
        {
            ContentView = contentView;
            MenuView = menuView;
            AddView(menuView);
            AddView(contentView);
        }

        public bool IsOpen()
        {
            return isOpen;
        }

        public bool OnSwipe(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    downX = e.GetX();
                    break;
                case MotionEventActions.Move:
                    float distance = downX - e.GetX();
                    if (isOpen)
                    {
                        distance += MenuView.MenuWidth;
                    }
                    Slide(distance);
                    break;
                case MotionEventActions.Up:
                    if (-ContentView.TranslationX > MenuView.MenuWidth / 2f)
                    {
                        SmoothOpenMenu();
                    }
                    else
                    {
                        SmoothCloseMenu();
                    }
                    break;
            }
            return true;
        }

        public void SmoothOpenMenu()
        {
            isOpen = true;
            Slide(MenuView.MenuWidth);
        }

        public void SmoothCloseMenu()
        {
            CloseMenu();
        }

        public void CloseMenu()
        {
            isOpen = false;
            Slide(0);
        }

        private void Slide(float distance)
        {
            if (distance < 0)
            {
                distance = 0;
            }
            if (distance > MenuView.MenuWidth)
            {
                distance = MenuView.MenuWidth;
            }
            ContentView.TranslationX = -distance;
        }
    }
}
