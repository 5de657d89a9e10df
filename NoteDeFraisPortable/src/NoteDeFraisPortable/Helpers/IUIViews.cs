namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// Interface for windows
    /// </summary>
    public interface IUIViews
    {
        /// <summary>
        /// Method to notify the table view of data change
        /// </summary>
        void ReloadDataForTableView();

        /// <summary>
        /// Method to set content size scroll view
        /// </summary>
        /// <param name="lastTag">The last tag.</param>
        /// <param name="translateScrollView">The translate scroll view.</param>
        void SetScrollViewContentSize(int lastTag, float translateScrollView);

        /// <summary>
        /// Gets the table view.
        /// </summary>
        /// <returns></returns>
        object getTableView();

        /// <summary>
        /// Sets the table view frame.
        /// </summary>
        /// <param name="height">The height.</param>
        void setTableViewFrame(float height);
    }
}
