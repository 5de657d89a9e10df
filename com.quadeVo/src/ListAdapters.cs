/*
 * Supplies the Android list and spinner plumbing used by the screens. A swipe-menu creator fills
 * each row's menu, and a click listener maps the swiped row position back to an invoice so it can
 * be deleted after confirmation. A generic spinner adapter renders many model types by checking
 * each item's runtime type and greys out and disables inactive categories and payment instruments.
 * Plain view-holder classes cache row widgets for invoice, mission and vehicle lists, and a static
 * class keeps a single shared view reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Net;
using Android.Widget;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Android.Graphics.Drawables;
using com.quadevo.bratera.CustomWidget.SwipeMenuListView;
using Xamarin.Essentials;
using Android.Views;
using Android.Views.InputMethods;
using ThemableViews;
using com.quadevo.bratera.Callbacks;
using Android.Content;
using Bratera.Service.Common.Model;
using XamlForms;
using XamlForms.Models;
using Color = Android.Graphics.Color;
using Trace = Android.OS.Trace;
using Android.Util;
using Android.OS;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using ImageView = Android.Widget.ImageView;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using TextView = Android.Widget.TextView;
using Android.Graphics.Pdf;
using Bratera.Service.Common;

namespace com.quadeVo
{
    #region context menus
    /// <summary>
    /// Fills every swipe menu it is asked to build with the items that GetInvoiceSwipeMenu produces
    /// for the stored context, so all rows get the same set of menu items.
    /// </summary>
    public class MySwipeMenuCreator : ISwipeMenuCreator
    {
        /// <summary>
        /// Kept for the creator's whole lifetime because each Create call passes it to the
        /// menu-building extension.
        /// </summary>
        private Context context;

        public MySwipeMenuCreator(Context context)
        {
            this.context = context;
        }

        public void Create(SwipeMenu menu)
        {
            menu.AddMenuItems(menu.GetInvoiceSwipeMenu(context));
        }
    }

    /// <summary>
    /// Turns a swipe-menu click into a delete request for the invoice at the clicked position. The
    /// list is stored by reference, not copied, so later changes the caller makes to it are seen by
    /// each click.
    /// </summary>
    public class InvoiceMenuItemClickListener : IOnMenuItemClickListener
    {
        private Context context;
        private List<ExtendedInvoice> invoices;
        /// <summary>
        /// Optional follow-up handed unchanged to DeleteItemWithConfirmation. It stays null when
        /// the caller omits it.
        /// </summary>
        private Action actionAfterClick;

        public InvoiceMenuItemClickListener(List<ExtendedInvoice> invoices, Context context,
            Action actionAfterClick = null)
        {
            this.context = context;
            this.invoices = invoices;
            this.actionAfterClick = actionAfterClick;
        }

        /// <summary>
        /// The index argument is ignored; only the menu's ViewType decides what happens. The method
        /// returns false on every path, whether or not a deletion was started.
        /// </summary>
        public bool OnMenuItemClick(int position, SwipeMenu menu, int index)
        {
            // Does nothing when the list is null or empty, or when position is past the end. For
            // example, position 5 with 5 invoices is rejected because valid positions are 0 to 4.
            if (!invoices.IsNullOrEmpty() && position < invoices.Count)
            {
                // Only the two edit-and-delete view types lead to a deletion. Any other view type
                // falls through silently.
                if (menu.ViewType == (int)SwipeMenuEnum.ViewType.EditAndDelete
                    || menu.ViewType == (int)SwipeMenuEnum.ViewType.EditAndDeleteWithTransaction)
                {
                    // Deletion needs a connection. When offline, the user gets a localized error
                    // toast and the invoice is left untouched.
                    if (ViewModel.Current.IsOnline())
                    {
                        context.DeleteItemWithConfirmation(invoices[position], actionAfterClick);
                    }
                    else
                    {
                        ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), "", ToastState.Error, context);
                    }
                }
            }

            return false;
        }
    }
    #endregion

    #region CustomAdapterSpinner

    /// <summary>
    /// One adapter serves spinners over many model types. The rendering branch is chosen by the
    /// first type test that matches the item, so the order of the if-chain matters for an item that
    /// could match more than one type.
    /// </summary>
    public class CustomAdapterSpinner<T> : BaseAdapter<T> where T : class
    {
        /// <summary>
        /// Lazy, so the callback object is created only when a corporate payment instrument icon is
        /// first drawn. After that, the same instance is attached to every such drawable.
        /// </summary>
        private readonly Lazy<DrawableColorFilterResetCallback> colorFilterResetCallback;

        /// <summary>
        /// Count, the indexer and GetItem read this list on every call, so replacing it changes
        /// what the adapter reports straight away.
        /// </summary>
        public List<T> Items { get; set; }

        public Activity Context { get; private set; }

        /// <summary>
        /// Fixed at construction. When true, every row draws its text in the hint colour instead of
        /// black.
        /// </summary>
        public bool IsDisabled { get; private set; }

        public CustomAdapterSpinner(Activity context, List<T> items, bool isDisabled = false)
        {
            Context = context;
            Items = items;
            IsDisabled = isDisabled;
            this.colorFilterResetCallback = new Lazy<DrawableColorFilterResetCallback>(
                () => new DrawableColorFilterResetCallback());
        }

        /// <summary>
        /// The id is just the position, so ids shift whenever items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Dismisses the soft keyboard before building a dropdown row whenever an input method is
        /// accepting text, so opening the list closes the keyboard.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (IsKeyboardShown()) HideKeyboard();
            return GetCustomView(position, convertView, parent, true);
        }

        /// <summary>
        /// Like the indexer, this throws for a position outside 0 to Count - 1, because it indexes
        /// the list directly.
        /// </summary>
        public T GetItem(int position)
        {
            return Items[position];
        }

        public override T this[int position]
        {
            get { return Items[position]; }
        }

        public override int Count
        {
            get
            {
                return Items.Count;
            }
        }

        /// <summary>
        /// Reuses convertView when the framework supplies one and otherwise inflates the
        /// SpinnerList layout. The base text colour is set first, and the type branch below may
        /// then override the text, icons, colour and row height. The isFromDropDowView flag limits
        /// height changes to dropdown rows.
        /// </summary>
        public View GetCustomView(int position, View convertView, ViewGroup parent, bool isFromDropDowView)
        {
            var currentElem = Items[position];

            var v = convertView ?? Context.LayoutInflater.Inflate(Resource.Layout.SpinnerList, null);

            var spinnerText = v.FindViewById<TextView>(Resource.Id.item);

            // The colour is reset on each call because a recycled view may still carry the colour
            // of a previously shown item.
            if (IsDisabled)
                spinnerText.SetTextColor(spinnerText.HintTextColors);
            else
                spinnerText.SetTextColor(Color.Black);

            var rootLayout = (ViewGroup)v.FindViewById(Resource.Id.spinner_list);

            var category = currentElem as Category;
            var isReceipt = currentElem as IsReceipt;
            var invoice = currentElem as Invoice;
            var mission = currentElem as Mission;
            var country = currentElem as Country;
            var currency = currentElem as Currency;
            var paymentInstrument = currentElem as NoteDeFraisPortable.Model.PaymentInstrument;
            var language = currentElem as Language;
            var vehicle = currentElem as ExtendedVehicle;
            var vehicleType = currentElem as ExtendedVehicleType;
            var mealType = currentElem as Bratera.Service.Common.MealDetails;
            var mealTime = currentElem as MealTimeHelper;
            var InvoicePropertyFieldValue = currentElem as CustomFieldValue;
            var decimalRateUIModel = currentElem as DecimalRateUIModel;


            #region category

            // A category with Guid.Empty gets no icon. In the dropdown its row height is set to 0,
            // so that entry is not visible in the list while it can still appear in the closed
            // spinner.
            if (category != null)
            {
                var productoCategoriaTextView = v.FindViewById<TextView>(Resource.Id.item);
                productoCategoriaTextView.Text = category.Name;
                if (category.Id != Guid.Empty)
                {
                    productoCategoriaTextView.SetCompoundDrawablesWithIntrinsicBounds(
                        category.IconName.GetResourceFromCategoryIconName(), 0, 0, 0);
                }

                if (isFromDropDowView)
                {
                    SetSpinnerLayoutHeight(rootLayout, category.Id);
                }

                // Inactive categories are greyed here, and IsEnabled also blocks selecting them,
                // so they stay visible but cannot be picked.
                if (!category.GetIsActive())
                {
                    spinnerText.SetTextColor(spinnerText.HintTextColors);
                }
            }

            #endregion

            #region Invoice

            else if (invoice != null)
            {
                var invoiceName = v.FindViewById<TextView>(Resource.Id.item);
                invoiceName.Text = invoice.Name;
            }


            #endregion

            #region Mission

            else if (mission != null)
            {
                var missionName = v.FindViewById<TextView>(Resource.Id.item);
                missionName.Text = mission.Name;
            }

            #endregion

            #region PaymentInstrument

            else if (paymentInstrument != null)
            {
                var paymentName = v.FindViewById<TextView>(Resource.Id.item);
                paymentName.Text = paymentInstrument.FullName;
                // For a non-empty id, corporate accounts get an icon on the right and all other
                // account types have their compound drawables cleared. An empty id gets a
                // zero-height dropdown row, just like the empty category.
                if (paymentInstrument.Id != Guid.Empty)
                {
                    if (paymentInstrument.AccountType == PaymentInstrumentAccountType.CorporatePaymentInstrument)
                    {
                        var img = Context?.Resources?.GetDrawable(Resource.Drawable.ic_tag_receipts);
                        paymentName.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);
                        // Every corporate icon shares the single lazily created callback instance
                        // instead of getting a new one each time.
                        img.SetCallback(colorFilterResetCallback.Value);
                    }
                    else
                    {
                        paymentName.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                    }
                }

                if (isFromDropDowView)
                {
                    SetSpinnerLayoutHeight(rootLayout, paymentInstrument.Id);
                }

                if (!paymentInstrument.GetIsActive())
                {
                    spinnerText.SetTextColor(spinnerText.HintTextColors);
                }
            }

            #endregion

            #region Country

            else if (country != null)
            {
                var countryName = v.FindViewById<TextView>(Resource.Id.item);
                countryName.Text = country.Name;
            }

            #endregion

            #region Currency

            else if (currency != null)
            {
                var currencyName = v.FindViewById<TextView>(Resource.Id.item);
                currencyName.Text = currency.Name;
            }

            #endregion

            #region Language

            else if (language != null)
            {
                var currencyName = v.FindViewById<TextView>(Resource.Id.item);
                currencyName.Text = language.Name;
            }

            #endregion

            #region Vehicle

            else if (vehicle != null)
            {
                var vehicleName = v.FindViewById<TextView>(Resource.Id.item);
                vehicleName.Text = vehicle.Name;
                // The left icon comes from the vehicle type. The right-hand cycling icon is added
                // only when the internal type is Bike, and 0 leaves that slot empty.
                vehicleName.SetCompoundDrawablesWithIntrinsicBounds(
                        vehicle.VehicleType.GetResourceFromVehiculeType(),
                        0,
                        vehicle.InternalVehicleType == InternalVehicleType.Bike ? Resource.Drawable.ic_cycling_right : 0,
                        0
                    );
                var drawables = vehicleName.GetCompoundDrawables();
                // The left icon is tinted only when the vehicle has a workflow and its state is
                // Denied, Pending or Requested. In any other case the icon keeps its default
                // colours.
                if (vehicle.HasWorkFlowByVehicle && drawables != null && drawables.Length > 0 &&
                    (vehicle.State == VehicleState.Denied || vehicle.State == VehicleState.Pending ||
                     vehicle.State == VehicleState.Requested))
                {
                    //Color for drawable left of text in Vehicle List
                    Drawable drawable = (drawables[0])?.Mutate();
                    if (drawable != null)
                    {
                        // Mutate above gives this drawable its own state, so the tint does not
                        // spread to other views that use the same resource. SrcIn paints the
                        // icon's shape in the state colour while keeping its transparency.
                        drawable.SetColorFilter(new PorterDuffColorFilter((Color)vehicle.StateColor, PorterDuff.Mode.SrcIn));
                        drawable.InvalidateSelf();
                    }
                }
            }

            #endregion

            #region VehicleType

            else if (vehicleType != null)
            {
                var vehicleName = v.FindViewById<TextView>(Resource.Id.item);
                vehicleName.Text = vehicleType.Name;
                vehicleName.SetCompoundDrawablesWithIntrinsicBounds(vehicleType.Value.GetResourceFromVehiculeType(), 0, 0, 0);
            }

            #endregion

            #region MealType

            else if (mealType != null)
            {
                var currencyName = v.FindViewById<TextView>(Resource.Id.item);
                currencyName.Text = mealType.Name;
            }

            #endregion

            #region MealTime

            else if (mealTime != null)
            {
                var mealName = v.FindViewById<TextView>(Resource.Id.item);
                mealName.Text = mealTime.Name;
            }

            #endregion

            #region InvoicePropertyField

            else if (InvoicePropertyFieldValue != null)
            {
                var InvoicePropertyFieldName = v.FindViewById<TextView>(Resource.Id.item);
                InvoicePropertyFieldName.Text = InvoicePropertyFieldValue.FullName;
            }

            #endregion

            #region DecimalRateUIModel

            else if (decimalRateUIModel != null)
            {
                // A null Rate shows empty text. A rate of 5.5 shows as "5.5 %" on every device,
                // because invariant culture always uses a dot as the decimal separator.
                string result = string.Empty;
                if (decimalRateUIModel.Rate.HasValue)
                {
                    result = $"{decimalRateUIModel.Rate.Value.ToString(CultureInfo.InvariantCulture)} %";
                }
                var currencyName = v.FindViewById<TextView>(Resource.Id.item);
                currencyName.Text = result;
            }

            #endregion

            #region IsReceipt

            else if (isReceipt != null)
            {
                var isReceiptName = v.FindViewById<TextView>(Resource.Id.item);
                isReceiptName.Text = isReceipt.Name;
            }

            #endregion

            // Font and theme are applied after the content on every call, so recycled views are
            // styled again as well.
            rootLayout.SetFontAndApplyTheme(Context);
            return v;
        }

        /// <summary>
        /// Passes false so the closed spinner view never gets the zero-height treatment meant for
        /// empty-id dropdown rows.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            NotifyDataSetChanged();
            return GetCustomView(position, convertView, parent, false);
        }

        /// <summary>
        /// Used for both categories and payment instruments despite the parameter name. Guid.Empty
        /// gives height 0 and any other id gives WrapContent. The parameters are edited in place
        /// and then assigned back, which makes the view lay itself out again.
        /// </summary>
        public void SetSpinnerLayoutHeight(ViewGroup rootLayout, Guid categoryId)
        {
            ViewGroup.LayoutParams layoutParams = rootLayout.LayoutParameters;
            layoutParams.Height = categoryId == Guid.Empty ? 0 : LinearLayout.LayoutParams.WrapContent;
            rootLayout.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Uses the window token of the focused view. With nothing focused, or no input method
        /// service, nothing happens.
        /// </summary>
        private void HideKeyboard()
        {
            var view = Context.CurrentFocus;
            if (view != null)
            {
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                imm?.HideSoftInputFromWindow(Context.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// Treats the input method accepting text as meaning the keyboard is shown. Returns false
        /// when no view has focus or the service is unavailable.
        /// </summary>
        private bool IsKeyboardShown()
        {
            var view = Context.CurrentFocus;
            if (view != null)
            {
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                if (imm == null)
                    return false;
                return imm.IsAcceptingText;
            }
            return false;
        }

        /// <summary>
        /// Makes inactive categories and payment instruments unselectable in the dropdown. Every
        /// item of any other type is always enabled.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            var currentElem = Items[position];
            var category = currentElem as Category;
            var paymentInstrument = currentElem as NoteDeFraisPortable.Model.PaymentInstrument;

            if (category != null && !category.GetIsActive())
            {
                return false;
            }
            if (paymentInstrument != null && !paymentInstrument.GetIsActive())
            {
                return false;
            }
            return true;
        }
    }
    #endregion

    #region Holder for Invoices for listView

    /// <summary>
    /// Caches the widgets of one invoice row so they are not looked up again on each bind. It
    /// derives from Java.Lang.Object so it can be stored as an Android view tag.
    /// </summary>
    class InvoiceHolder : Java.Lang.Object
    {
        public CheckBox CheckBox { get; set; }

        public TextView InvoiceName { get; set; }

        public TextView InvoiceDate { get; set; }

        public TextView InvoiceValue { get; set; }

        public TextView InvoiceValueWithCurrency { get; set; }

        public TextView InvoicePlace { get; set; }

        public TextView State { get; set; }

        public ThemableImageView InvoiceImage { get; set; }

        public ImageView InvoiceAttachment { get; set; }

        public ImageView InvoiceTag { get; set; }

        public ImageView InvoiceEmail { get; set; }

        public ImageView InvoiceEmailReconciled { get; set; }

        public ImageView WithTransaction { get; set; }

        public ImageView HasImageFeaturesInfo { get; set; }

        public ImageView InvoicePendingTransactionIcon { get; set; }
    }
    #endregion

    #region Holder for Missions for listView
    /// <summary>
    /// Same row-caching role for mission list rows, including the details row and the incomplete
    /// label.
    /// </summary>
    class MissionHolder : Java.Lang.Object
    {
        public TextView MissionName { get; set; }

        public TextView MissionShortId { get; set; }

        public TextView MissionDate { get; set; }

        public TextView MissionValue { get; set; }

        public TextView MissionState { get; set; }
        public TextView MissionIncompleteLabel { get; set; }

        public TableRow MissionDetails { get; set; }

        public ImageView MissionTag { get; set; }

        public ImageView MissionPendingTransactionIcon { get; set; }
    }
    #endregion

    #region Holder for Vehicles ListView
    /// <summary>
    /// Same row-caching role for vehicle list rows, covering name, type, power, state, current-year
    /// distance, assignment dates and the type icon.
    /// </summary>
    class VehicleHolder : Java.Lang.Object
    {
        public TextView VehicleName { get; set; }

        public TextView VehicleType { get; set; }

        public TextView VehiclePower { get; set; }

        public TextView VehicleState { get; set; }

        public TextView VehicleCurrentYearKm { get; set; }

        public TextView AssignmentSartEndDate { get; set; }

        public ImageView VehicleTypeImg { get; set; }
    }
    #endregion

    /// <summary>
    /// A single process-wide slot for one view. Setting it replaces the previous view, and getting
    /// it returns null until something has been set. The static field keeps the stored view alive
    /// until it is replaced.
    /// </summary>
    internal static class SingletonAdapterView
    {
        private static View adapterView;

        public static View GetAdapterView()
        {
            return adapterView;
        }

        public static void SetAdapterView(View view)
        {
            adapterView = view;
        }
    }
}
