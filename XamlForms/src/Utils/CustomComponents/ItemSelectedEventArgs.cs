using System;

namespace XamlForms.Utils.CustomComponents
{
    /// <summary>
    /// Index of the item chosen in a FilterView.
    /// </summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        public ItemSelectedEventArgs(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
        }

        public int SelectedIndex { get; }
    }
}
