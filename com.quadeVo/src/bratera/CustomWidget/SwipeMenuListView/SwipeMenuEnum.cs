namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    /// <summary>
    /// Row view types of the invoice swipe menus, as given by ViewModel.GetInvoiceMenuType.
    /// </summary>
    public static class SwipeMenuEnum
    {
        public enum ViewType
        {
            EditAndDelete = 1,
            EditAndDeleteWithTransaction = 2
        }
    }
}
