/*
 * Holds the list of names and the current index as bindable properties, so both can be bound from
 * markup, and forwards a chosen position to ItemSelected subscribers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace XamlForms.Utils.CustomComponents
{
    /// <summary>
    /// Drop-down list of filter names; the platform renderer shows it as a spinner and reports the
    /// chosen position through OnItemSelected.
    /// </summary>
    public class FilterView : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList<string>), typeof(FilterView), null);

        /// <summary>
        /// Defaults to -1, which lies outside the index range of any list.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(FilterView), -1);

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public IList<string> ItemsSource
        {
            get { return (IList<string>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public void OnItemSelected(int position)
        {
            // SelectedIndex is not updated here; the position is only passed on, and with no
            // subscribers the call does nothing.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }
    }
}
