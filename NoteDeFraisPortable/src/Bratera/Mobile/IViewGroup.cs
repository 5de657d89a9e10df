using System;

namespace Bratera.Mobile
{
    /// <summary>
    /// View builder contract for a view group who is a View and a ViewParent
    /// </summary>
    public interface IViewGroup : IView
    {
        #region ViewParent section

        /// <summary>
        /// Get the number of child of this parent
        /// </summary>
        /// <returns>child count</returns>
        int ChildCount { get; }

        /// <summary>
        /// Returns the child at the given position.
        /// Get the view at the given index
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        IView GetChildAt(int position);

        /// <summary>
        /// Index of a child in the mChildren array.
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        int? IndexOfChild(IView child);

        /// <summary>
        /// Add the child at the end of children list
        /// </summary>
        /// <param name="child"></param>
        void AddView(IView child);

        /// <summary>
        /// Add the child at the given index
        /// </summary>
        /// <param name="child"></param>
        /// <param name="position"></param>
        void AddView(IView child, int position);

        /// <summary>
        /// Finds the first descendant view with the given tag
        /// Exception: returns null if not found
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        IView FindViewWithTag(string str);

        /// <summary>
        /// Removes one child; implementations may defer the relayout until RequestLayout is called.
        /// </summary>
        void RemoveViewInLayout(IView child);

        /// <summary>
        /// Empties this group, so ChildCount is 0 afterwards.
        /// </summary>
        void RemoveAllViews();

        /// <summary>
        /// Asks for a new measure and arrange pass after children are added or removed.
        /// </summary>
        void RequestLayout();

        /// <summary>
        /// Asks for a redraw without a new layout pass.
        /// </summary>
        void Invalidate();

        #endregion

        /// <summary>
        /// Applies the font to this group.
        /// </summary>
        void SetFont();
    }
}
