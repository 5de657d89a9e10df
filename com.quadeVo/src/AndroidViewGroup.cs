/*
 * Adapts an Android ViewGroup to the shared IViewGroup interface. Children arrive as IView and are
 * unwrapped to their native view through AndroidView.View before reaching the group. This means
 * only AndroidView-based children can be added, located or removed. Lookups go the other way,
 * wrapping a native child in a new AndroidView on each call.
 */
using Android.Views;
using Bratera.Mobile;
using System;
using ThemableViews;


namespace com.quadeVo
{
    partial class AndroidViewGroup : AndroidView, IViewGroup
    {
        #region Constructor
        public AndroidViewGroup(ViewGroup viewGroup) : base(viewGroup)
        {
            this.nativeViewGroup = viewGroup;
        }
        #endregion 


        #region IViewGroup 
        public int ChildCount
        {
            get
            {
                return nativeViewGroup.ChildCount;
            }
        }

        public void AddView(IView child)
        {
            var childView = child as AndroidView;
            nativeViewGroup.AddView(childView.View);
        }

        public void AddView(IView child, int position)
        {
            var childView = child as AndroidView;
            // position follows Android's AddView index, placing the child before the one currently
            // there.
            nativeViewGroup.AddView(childView.View, position);
        }

        public IView FindViewWithTag(string str)
        {
            // Results are wrapped in a new AndroidView each time, so two calls never return the
            // same wrapper; null when no view carries the tag.
            return nativeViewGroup.FindViewWithTag(new Java.Lang.String(str)) is View view ? new AndroidView(view) : null;
        }

        public IView GetChildAt(int position)
        {
            return new AndroidView(nativeViewGroup.GetChildAt(position));
        }

        public int? IndexOfChild(IView child)
        {
            var childAndroid = (child as AndroidView).View;
            // Android returns -1 for a view that is not a child, so the result is never null
            // despite the nullable type.
            return nativeViewGroup.IndexOfChild(childAndroid);
        }

        public void RemoveViewInLayout(IView child)
        {
            var childView = (child as AndroidView).View;
            // Removes without requesting a new layout pass, so RequestLayout should follow when
            // the change must show.
            nativeViewGroup.RemoveViewInLayout(childView);
        }

        public void RemoveAllViews()
        {
            nativeViewGroup.RemoveAllViews();
        }

        public void RequestLayout()
        {
            nativeViewGroup.RequestLayout();
        }

        public void Invalidate()
        {
            nativeViewGroup.Invalidate();
        }
        public void SetFont()
        {
            nativeViewGroup.SetFontAndApplyTheme(this.nativeViewGroup.Context);
        }
        #endregion
    }
}
