/*
 * Binds a list of named items to an Android Spinner through a CustomAdapterSpinner and exposes the
 * selection to shared code. The constructor builds the adapter and hooks the selection,
 * nothing-selected and detach events. It also installs a touch listener that clicks the spinner
 * only while enabled and sets IsSpinnerTriggred; each of those three events clears the flag again.
 * Selection changes reach ItemChanged only while the spinner is enabled.
 * OnItemSelectedOrTouchedListener can swap in a different touch handler depending on the item type
 * and list length.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using com.quadevo;
using com.quadevo.bratera;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace com.quadeVo
{
    public partial class AndroidSpinner<T> : AndroidView, ISpinner<T> where T : class, IWithName
    {
        public AndroidSpinner(System.Collections.Generic.List<T> listElement, Spinner nativeSpinner, bool isDisabled,Activity context = null): base(nativeSpinner)
        {
            // A null list becomes empty so Count and the adapter still work.
            list = listElement ?? new System.Collections.Generic.List<T>();
            this.nativeSpinner = nativeSpinner;

            this.context = context;
            this.isDisabled = isDisabled;
            LoadSpinnerData();
            this.nativeSpinner.ItemSelected += NativeSpinnerItemSelected;
            this.nativeSpinner.NothingSelected += NativeSpinnerNothingSelected;
            this.nativeSpinner.ViewDetachedFromWindow += NativeSpinnerDetachedFromWindow;
            this.nativeSpinner.SetOnTouchListener(new SpinnerOnTouchListener(() => NativeSpinnerTouched()));
        }

        #region ISpinnerItemChanged
        public event ISpinnerItemChanged<EventArgs> ItemChanged;
        #endregion

        #region ISpinner

        public int Id
        {
            // 0 stands in for the id when no native spinner is attached.
            get{ return nativeSpinner != null ? nativeSpinner.Id : 0; }
        }
        public int Count
        {
            get { return list.Count; }
        }

        IWithName ISpinner.SelectedItem
        {
            get { return SelectedItem; }
        }

        public new T SelectedItem
        {
            get
            {
               // Reads from the adapter, not from list. A position outside the adapter's range,
               // such as -1 when nothing is selected, yields null.
               if (nativeSpinner.SelectedItemPosition >= 0 && nativeSpinner.SelectedItemPosition < nativeSpinner.Adapter.Count)
                    return ((CustomAdapterSpinner<T>)nativeSpinner.Adapter).GetItem(nativeSpinner.SelectedItemPosition);
                else
                    return null;
            }
            set
            {
                nativeSpinner.SetSelection(list.IndexOf(value));
            }
        }
        public new void SetReadOnly(bool readOnly)
        {
            nativeSpinner.Enabled = !readOnly;
        }

        #endregion

        #region ISpinner<T>

        public void RefreshData(System.Collections.Generic.List<T> data)
        {
            // list is refilled in place only when IsEqualTo reports a difference; the adapter is
            // notified either way.
            if (!list.IsEqualTo(data))
            {
                list.Clear();
                list.AddRange(data);
            }

            LoadSpinnerData();
        }

        public void SetItemAndNotify(T item)
        {
            // The adapter is notified after the selection so the displayed row refreshes.
            SelectedItem = item;
            NotifyDataChanged();
        }

        #endregion

        public void OnItemSelectedOrTouchedListener(System.Collections.Generic.List<T> items, Action<int, Action<Action>> onItemSelectedOrTouchedAction, string customFieldTitle)
        {
            // For example, 9 items keep the normal drop-down with a selection handler that runs on
            // the UI thread. Ten or more items replace the touch listener instead, passing the
            // items as IWithId with the field title. Payment instruments ignore the count.
            if (ShouldDisplaySpinnerInsteadOfPage(items))
            {
                nativeSpinner.SetOnTouchListener(new SpinnerOnTouchListener(() => NativeSpinnerTouched()));
                nativeSpinner.OnItemSelectedListener = new ExtendedSpinnerSelectedEventHandler<T>(this, onItemSelectedOrTouchedAction, context.RunOnUiThread);
                return;
            }

            nativeSpinner.SetOnTouchListener(new ExtendedSpinnerTouchEventHandler(onItemSelectedOrTouchedAction,
                items.Cast<IWithId>().ToList(), context, customFieldTitle));
        }

        private static bool ShouldDisplaySpinnerInsteadOfPage(System.Collections.Generic.List<T> items)
        {
            // For payment instruments the drop-down is used whenever the company settings lack
            // manual consumption advance, whatever the list length.
            if (typeof(T) == typeof(PaymentInstrument))
                return !ViewModel.Current.CompanySettings.HasManualConsumptionAdvance();

            return items.Count < 10;
        }


        public void NotifyDataChanged()
        {
            ((CustomAdapterSpinner<T>)nativeSpinner?.Adapter)?.NotifyDataSetChanged();
        }

        void NativeSpinnerTouched()
        {

            // A disabled spinner ignores touches, so IsSpinnerTriggred stays false.
            if (this.nativeSpinner.Enabled)
                PerformTouch();
        }

        private void PerformTouch()
        {
            IsSpinnerTriggred = true;
            this.nativeSpinner.PerformClick();
        }

        void NativeSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (nativeSpinner.Enabled && ItemChanged != null)
                ItemChanged(sender, e);

            // The adapter is notified after every selection, and the flag is cleared whether or
            // not ItemChanged was raised.
            LoadSpinnerData();
            IsSpinnerTriggred = false;
        }

        private void NativeSpinnerNothingSelected(object sender, AdapterView.NothingSelectedEventArgs e)
        {
            IsSpinnerTriggred = false;

        }

        private void NativeSpinnerDetachedFromWindow(object sender, View.ViewDetachedFromWindowEventArgs e)
        {
            IsSpinnerTriggred = false;

        }

        #region Delegates
        /// <summary>
        /// The first call creates the adapter from context, list and isDisabled; later calls only
        /// notify it, so the adapter is built once.
        /// </summary>
        private void LoadSpinnerData()
        {
            if (nativeSpinner.Adapter != null)
                ((CustomAdapterSpinner<T>)nativeSpinner.Adapter)?.NotifyDataSetChanged();
            else
                nativeSpinner.Adapter = new CustomAdapterSpinner<T>(context, this.list, isDisabled);
        }

        #endregion
    }
}
