/*
 * Binds a list of mixed domain objects to Android list rows, choosing a layout and how to fill it
 * from the runtime type of each item. It handles categories, invoices, missions, payment
 * instruments, sliding-menu entries, export formats and vehicle/assignment pairs. GetView reuses a
 * recycled row when its Tag holds a holder of the matching kind; otherwise it inflates a new
 * layout and caches its child views in a holder. Invoice rows may load their thumbnail on a
 * background task and post the bitmap back to the UI thread, checked against the invoice id stored
 * in the image view's Tag. Checkbox state is kept per position in CheckedItems, written both by
 * the adapter's own checked-change listener and by SetChecked/Toggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadeVo.Fragments;
using com.quadeVo.Image;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Storage;
using Bratera.Service.Common;
using ImageCropper = com.quadeVo.CustomCamera.ImageCropper;

namespace com.quadeVo
{
    /// <summary>
    /// The adapter registers itself as the listener on every invoice row checkbox, so all checkbox
    /// events for the list arrive in OnCheckedChanged.
    /// </summary>
    public class CustomAdapter<T> : BaseAdapter<T>, CompoundButton.IOnCheckedChangeListener where T : class
    {
        /// <summary>
        /// Activity used to inflate layouts and read the font, and to post work back to the UI
        /// thread from background image loads.
        /// </summary>
        Activity context;
        /// <summary>
        /// Backing list read directly by Count, the indexer and GetView; items are looked up by
        /// position, so reordering it changes which item each position and each checked mark refers
        /// to.
        /// </summary>
        public List<T> Items { get; internal set; }
        /// <summary>
        /// Position of the highlighted sliding-menu row; -1 matches no position, so no row is
        /// highlighted until SetMenuItemSelected is called.
        /// </summary>
        private int selectedMenuItemPosition = -1;

        Typeface font;
        /// <summary>
        /// Checked state keyed by row position; positions never written read as false because every
        /// lookup passes false as the default.
        /// </summary>
        public Android.Util.SparseBooleanArray CheckedItems { get; internal set; }
        /// <summary>
        /// When false, invoice rows hide their checkbox, but the hidden checkbox still gets its
        /// position tag and the listener.
        /// </summary>
        bool hasCheckedboxes;
        /// <summary>
        /// Counter changed only by SetChecked; taps on a checkbox go through OnCheckedChanged and
        /// update CheckedItems without touching this field.
        /// </summary>
        public int CheckedItemsCount;

        public CustomAdapter(Activity context, List<T> items, bool hasCheckedboxes = false):base()
        {
            this.context = context;
            this.Items = items;
            font = this.context.GetFont();
            // The size passed is only an initial capacity; the array starts empty, so every
            // position reads as unchecked.
            this.CheckedItems = new Android.Util.SparseBooleanArray(items.Count);
            this.hasCheckedboxes = hasCheckedboxes;
            // A bare View is created only to seed SingletonAdapterView before any row exists;
            // GetView then passes each convertView it receives to the same setter.
            var sampleViewInflate = new Android.Views.View(context);
            SingletonAdapterView.SetAdapterView(sampleViewInflate);
        }

        /// <summary>
        /// Stores the position that GetView paints with the highlight colour for SlidingMenuItem
        /// rows, and asks the list to rebind its rows.
        /// </summary>
        public void SetMenuItemSelected(int position)
        {
            this.NotifyDataSetChanged();
            selectedMenuItemPosition = position;
        }

        /// <summary>
        /// The position doubles as the id, so ids follow positions rather than items.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override T this[int position]
        {
            get { return Items[position]; }
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Items[position];

            // The shared view is set to convertView on every call, and convertView is null
            // whenever the list has no row to recycle.
            SingletonAdapterView.SetAdapterView(convertView);

            View view = convertView; // re-use an existing view, if one is available

            // Category rows look up their two text views on every bind instead of caching them in
            // a holder.
            var category = item as Category;
            if (category != null)
            {
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CategoryRowView, null);
                }
                view.FindViewById<TextView>(Resource.Id.category_name).Text = category.Name;
                view.FindViewById<TextView>(Resource.Id.category_description).Text = category.Description;
            }
            else if (item is ExtendedInvoice invoice)
            {
                // A recycled view is reused only when its Tag is an InvoiceHolder; a row inflated
                // for another kind of item yields null here, and a fresh invoice layout is
                // inflated.
                InvoiceHolder holder = null;
                if (view != null)
                {
                    holder = view.Tag as InvoiceHolder;
                }

                if (holder == null)
                {
                    holder = new InvoiceHolder();
                    view = context.LayoutInflater.Inflate(Resource.Layout.InvoiceRowView, null);
                    LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.list_item_background);
                    // Localizing and theming run only when the row is first inflated; recycled
                    // rows keep what was applied then.
                    layout.LocalizeTextViews();
                    layout.SetFontAndApplyTheme(context);

                    holder.InvoiceName = view.FindViewById<TextView>(Resource.Id.invoice_name);
                    holder.InvoiceDate = view.FindViewById<TextView>(Resource.Id.invoice_date);
                    holder.InvoiceValue = view.FindViewById<TextView>(Resource.Id.invoice_value);
                    holder.InvoiceValueWithCurrency = view.FindViewById<TextView>(Resource.Id.invoice_value_with_currency);
                    holder.InvoicePlace = view.FindViewById<TextView>(Resource.Id.invoice_place);
                    holder.State = view.FindViewById<TextView>(Resource.Id.invoice_state);
                    holder.CheckBox = view.FindViewById<CheckBox>(Resource.Id.invoiceCheckBox);
                    holder.InvoiceImage = view.FindViewById<ThemableViews.ThemableImageView>(Resource.Id.invoice_image);
                    holder.InvoiceAttachment = view.FindViewById<ImageView>(Resource.Id.invoice_attachment);
                    holder.InvoiceTag = view.FindViewById<ImageView>(Resource.Id.invoice_tag);
                    holder.InvoiceEmail = view.FindViewById<ImageView>(Resource.Id.email_icon);
                    holder.InvoiceEmailReconciled = view.FindViewById<ImageView>(Resource.Id.invoice_email_reconciled);
                    holder.WithTransaction = view.FindViewById<ImageView>(Resource.Id.invoice_transaction);
                    holder.HasImageFeaturesInfo = view.FindViewById<ImageView>(Resource.Id.invoice_image_features_info);
                    holder.InvoicePendingTransactionIcon = view.FindViewById<ImageView>(Resource.Id.invoice_pending_transaction_icon);

                    if (!hasCheckedboxes)
                    {
                        holder.CheckBox.Visibility = ViewStates.Gone;
                    }

                    view.Tag = holder; // Crée une référence vers toutes les vues enfants accessibles par le holder.
                }

                // The position goes on the tag before Checked is assigned, so a listener still
                // attached from an earlier bind writes the value just read into the new position
                // and leaves CheckedItems unchanged.
                holder.CheckBox.Tag = position;
                holder.CheckBox.Checked = CheckedItems.Get(position, false);
                holder.CheckBox.SetOnCheckedChangeListener(this);

                holder.InvoiceName.Text = invoice.Name;
                // The invoice id on the image view lets the background load below tell whether
                // this row still shows the same invoice when its bitmap is ready.
                if (holder.InvoiceImage != null)
                    holder.InvoiceImage.Tag = invoice.Id.ToString();

                holder.InvoiceAttachment.Visibility = invoice.IsFileAttachedIconVisible ? ViewStates.Visible : ViewStates.Gone;
                holder.InvoiceTag.Visibility = invoice.IsTagsIconVisible ? ViewStates.Visible : ViewStates.Gone;
                // The plain email icon is hidden whenever the reconciled icon shows, so at most
                // one of the two email icons is visible.
                holder.InvoiceEmail.Visibility = (invoice.IsFromEmailIconVisible && !invoice.IsEmailReconciledIconVisible) ? ViewStates.Visible : ViewStates.Gone;
                holder.InvoiceEmailReconciled.Visibility = invoice.IsEmailReconciledIconVisible ? ViewStates.Visible : ViewStates.Gone;

                // Without a category the row falls back to category_default, and the content
                // description below uses the noCategory key.
                int picCategoryLeft = invoice.Category != null ? invoice.Category.IconName.GetResourceFromCategoryIconName() : Resource.Drawable.category_default;
                holder.InvoiceName.SetCompoundDrawablesWithIntrinsicBounds(picCategoryLeft, 0, 0, 0);

                if (invoice.Category != null)
                    holder.InvoiceImage.ContentDescription = ViewModel.Current.Localization.GetLocalizedString(invoice.Category.Name);
                else
                    holder.InvoiceImage.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.noCategory");

                // The transaction icon shows when the invoice has any transactions; the pending
                // icon depends on whether the view model finds a pending one among them.
                var transactions = ViewModel.Current.GetInvoiceTransactions(invoice.Id);
                holder.WithTransaction.Visibility = !transactions.IsNullOrEmpty() ? ViewStates.Visible : ViewStates.Gone;
                holder.InvoicePendingTransactionIcon.Visibility = ViewModel.Current.HasPendingTransaction(transactions) ? ViewStates.Visible : ViewStates.Gone;

                // Date, amount and place are hidden rather than shown empty when missing, and made
                // visible again when a recycled row had hidden them.
                if (invoice.GetDateInvoice() != null)
                {
                    holder.InvoiceDate.Visibility = ViewStates.Visible;
                    holder.InvoiceDate.Text = invoice.DateInvoiceStr;
                }
                else
                    holder.InvoiceDate.Visibility = ViewStates.Gone;

                if (invoice.Value != null)
                {
                    holder.InvoiceValue.Visibility = ViewStates.Visible;

                    holder.InvoiceValue.Text = ViewModel.CheckStringValueLocalCurrency(invoice);
                    // The typefaces are set on every bind, so a recycled row always shows the
                    // amount in bold and the currency line in normal weight.
                    holder.InvoiceValue.SetTypeface(context.GetFont(), TypefaceStyle.Bold);

                    holder.InvoiceValueWithCurrency.Text = ViewModel.GetStringValueCurrencyIfNeeded(invoice);
                    // The currency line is hidden when the helper returns null or an empty string,
                    // so the row then shows only the local-currency amount.
                    holder.InvoiceValueWithCurrency.Visibility = (string.IsNullOrEmpty(holder.InvoiceValueWithCurrency.Text))
                                                            ? ViewStates.Gone : ViewStates.Visible;
                    holder.InvoiceValueWithCurrency.SetTypeface(context.GetFont(), TypefaceStyle.Normal);
                }
                else
                {
                    holder.InvoiceValue.Visibility = ViewStates.Gone;
                    holder.InvoiceValueWithCurrency.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(invoice.CountryAndCity))
                {
                    holder.InvoicePlace.Visibility = ViewStates.Visible;
                    holder.InvoicePlace.Text = invoice.CountryAndCity;
                }
                else
                    holder.InvoicePlace.Visibility = ViewStates.Gone;

                StateStyle state = invoice.StateStyle;
                holder.State.Text = invoice.StateStr;
                holder.State.SetStateColor(state);

                ViewExtensions.GetViewStateFromImageFeaturesInfo(invoice?.GetImageFeaturesInfo(), holder.HasImageFeaturesInfo, invoice?.FileType);

                if (invoice.HasPhoto)
                {
                    // When the user may not see the photo, the row shows a redaction image and no
                    // file is read.
                    if (!ViewModel.Current.AllowedToSeeInvoiceImage(invoice.PhotoSource))
                    {
                        holder.InvoiceImage?.SetImageResource(Resource.Drawable.redaction);
                    }
                    else
                    {
                        bool hasImage = false;

                        // A PDF invoice is rendered synchronously from its local file when that
                        // file exists and storage permission is granted; in every other case
                        // hasImage stays false and the stored image is loaded in the background
                        // instead.
                        if (!string.IsNullOrEmpty(invoice.FileType) && invoice.FileType.Equals("pdf"))
                        {
                            string invoicePdfPath = ImageTools.GetInvoicePdfPath(invoice.Id, context, true);

                            if (System.IO.File.Exists(invoicePdfPath))
                            {
                                if (ImageCropper.Util.IsStoragePermissionGranted(context))
                                {
                                    // Utilisation d'un using pour libérer les ressources de l'image dès que possible et éviter un out of memory exception
                                    using (Bitmap bitmap = ImageTools.GetBitmapFromPdf(invoicePdfPath))
                                    {
                                        holder.InvoiceImage?.SetImageBitmap(bitmap);
                                        hasImage = true;
                                    }
                                }
                            }
                            else
                            {
                                hasImage = false;
                            }
                        }

                        if (!hasImage)
                        {
                            try
                            {
                                // The id is captured before the task starts, so the callbacks
                                // compare against the invoice this bind was for and not whatever
                                // the holder shows later.
                                string boundId = invoice.Id.ToString();
                                // The outer catch surrounds the scheduling of the task; decode
                                // errors inside the task are reported by the inner catch.
                                Task.Factory.StartNew(async () =>
                                {
                                    using (LockFileReaderStream imageFile = await new LockFileReaderStream(ViewModel.Current.GetImage(invoice.Id), invoice.Id.ToString()).LoadStream())
                                    {
                                        if (imageFile.Stream != null)
                                        {
                                            using (imageFile.Stream)
                                            {
                                                try
                                                {
                                                    BitmapFactory.Options options = new BitmapFactory.Options();
                                                    // Android decodes at 1/8 of the width and height, so
                                                    // a 4000x3000 photo becomes a 500x375 bitmap with
                                                    // 1/64 of the pixels, which keeps list thumbnails
                                                    // small in memory.
                                                    options.InSampleSize = 8;

                                                    Bitmap decodedStream = BitmapFactory.DecodeStream(imageFile.Stream, null, options);

                                                    // The view must be touched on the UI thread; the Tag
                                                    // check drops the bitmap if the row was recycled for
                                                    // another invoice while decoding.
                                                    this.context.RunOnUiThread(() => { if (holder.InvoiceImage?.Tag?.ToString() == boundId) holder.InvoiceImage?.SetImageBitmap(decodedStream); });
                                                }
                                                catch (Exception ex)
                                                {
                                                    ViewModel.Current.Device.AppCenterReportException(ex);
                                                }
                                            }
                                        }
                                        else
                                            this.context.RunOnUiThread(() =>
                                            {
                                                // With no stream, the notloaded placeholder is shown
                                                // only if the shared view exists, contains an
                                                // invoice_image view, and the row still shows this
                                                // invoice.
                                                if (SingletonAdapterView.GetAdapterView() != null && SingletonAdapterView.GetAdapterView().FindViewById<ImageView>(Resource.Id.invoice_image) != null && holder.InvoiceImage?.Tag?.ToString() == boundId)
                                                {
                                                    holder.InvoiceImage?.SetImageResource(Resource.Drawable.notloaded);
                                                }
                                            });
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                ViewModel.Current.Device.AppCenterReportException(ex);
                            }
                        }
                    }
                }
                else if (invoice.IsMileage)
                {
                    // Invoices without a photo get a fixed icon for mileage or per diem, and
                    // otherwise the invoice's own default image.
                    holder.InvoiceImage?.SetImageResource(Resource.Drawable.invoice_icon_carmodal);
                }
                else if (invoice.IsPerDiem)
                {
                    holder.InvoiceImage?.SetImageResource(Resource.Drawable.invoice_icon_perdiem);
                }
                else
                {
                    holder.InvoiceImage?.SetImageResource(invoice.GetDefaultImageRes());
                }
            }
            else if (item is ExtendedMission mission)
            {
                // Same reuse rule as invoices: only a view tagged with a MissionHolder is reused.
                MissionHolder holder = null;
                if (view != null)
                {
                    holder = view.Tag as MissionHolder;
                }

                if (holder == null)
                {
                    holder = new MissionHolder();

                    // Trip missions get the ProTravelView layout with no child views captured, so
                    // their holder fields stay null and the fill code below skips them.
                    if (mission.MissionType == MissionType.Trip)
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.ProTravelView, null);
                    }
                    else
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.MissionRowView, null);
                        LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.list_item_background);
                        layout.LocalizeTextViews();
                        layout.SetFontAndApplyTheme(context);

                        holder.MissionName = view.FindViewById<TextView>(Resource.Id.mission_name);
                        holder.MissionShortId = view.FindViewById<TextView>(Resource.Id.mission_id);
                        holder.MissionDate = view.FindViewById<TextView>(Resource.Id.mission_date);
                        holder.MissionValue = view.FindViewById<TextView>(Resource.Id.invoice_value);
                        holder.MissionState = view.FindViewById<TextView>(Resource.Id.invoice_state);
                        holder.MissionIncompleteLabel = view.FindViewById<TextView>(Resource.Id.mission_incomplete_label);
                        holder.MissionDetails = view.FindViewById<TableRow>(Resource.Id.mission_details);
                        holder.MissionTag = view.FindViewById<ImageView>(Resource.Id.mission_tag);
                        // The tag icon's visibility is set only at inflation, from the mission the
                        // row was inflated for; it is not updated when the row is reused for
                        // another mission.
                        holder.MissionTag.Visibility = mission.IsTagsIconVisible ? ViewStates.Visible : ViewStates.Gone;
                        holder.MissionPendingTransactionIcon = view.FindViewById<ImageView>(Resource.Id.mission_pending_transaction_icon);
                    }

                    view.Tag = holder;
                }

                if (mission.MissionType != MissionType.Trip)
                {
                    holder.MissionName.Text = mission.Name;
                    holder.MissionState.Text = mission.StateStr;

                    StateStyle missionStateStyle = mission.GetStateStyle();
                    holder.MissionState.SetStateColor(missionStateStyle);

                    // A mission with no invoices shows the incomplete label in place of its id,
                    // dates and amount.
                    if (mission.InvoicesCount != 0)
                    {
                        holder.MissionDetails.Visibility = ViewStates.Visible;
                        holder.MissionIncompleteLabel.Visibility = ViewStates.Gone;
                        // The short id is appended directly after the localized prefix, with no
                        // separator added here.
                        holder.MissionShortId.Text = ViewModel.Current.Localization.GetLocalizedString("mission.form.id") + mission.IdShort;
                        holder.MissionDate.Text = mission.StartAndEndDateStr;
                        holder.MissionValue.Text = mission.GetValueToReimburseInLocalCurrencyStr(ViewModel.Current);
                        holder.MissionValue.SetTypeface(context.GetFont(), TypefaceStyle.Bold);
                    }
                    else
                    {
                        holder.MissionDetails.Visibility = ViewStates.Gone;
                        holder.MissionIncompleteLabel.Visibility = ViewStates.Visible;
                        // The label's current text is used as the localization key and then
                        // replaced by the result.
                        holder.MissionIncompleteLabel.Text = ViewModel.Current.Localization.GetLocalizedString(holder.MissionIncompleteLabel.Text);
                    }
                }
                // The null check covers trip rows, whose holder never gets this icon.
                if (holder.MissionPendingTransactionIcon != null)
                    holder.MissionPendingTransactionIcon.Visibility = ViewModel.Current.MissionHasPendingTransaction(mission) ? ViewStates.Visible : ViewStates.Gone;
            }
            else if (item is PaymentInstrument paymentInstrument)
            {
                // Payment instruments reuse the category row layout and fill both of its text
                // fields.
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CategoryRowView, null);
                }
                view.FindViewById<TextView>(Resource.Id.category_name).Text = paymentInstrument.Name;
                view.FindViewById<TextView>(Resource.Id.category_description).Text = paymentInstrument.Description;
            }
            else if (item is SlidingMenuItem menuElem)
            {
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.SlidingMenuItem, null);
                }
                // Menu rows have no holder, so they are localized and themed again on every bind.
                LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.list_item_background);
                layout.LocalizeTextViews();
                layout.SetFontAndApplyTheme(context);

                TextView itemText = view.FindViewById<TextView>(Resource.Id.category_name);
                itemText.Text = menuElem.Label;
                itemText.SetCompoundDrawablesWithIntrinsicBounds(menuElem.ImageResource, 0, 0, 0);

                // Only the row at selectedMenuItemPosition gets the highlight; every other row is
                // reset to transparent, so a recycled row loses an old highlight.
                if (position == this.selectedMenuItemPosition)
                {
                    view.SetBackgroundColor(Color.Rgb(2, 44, 68));
                }
                else
                {
                    view.SetBackgroundColor(Color.Transparent);
                }

            }
            else if (item is ExportFormat exportFormat)
            {
                // Export formats reuse the category row layout and fill only the name, leaving the
                // description as the layout or a recycled row had it.
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.CategoryRowView, null);
                }
                view.FindViewById<TextView>(Resource.Id.category_name).Text = exportFormat.Name;
            }
            else if (item is Tuple<ExtendedVehicle, ExtendedVehicleAssignment> vehicle)
            {
                // Vehicle items come as pairs: Item1 is the vehicle and Item2 its assignment,
                // which is read only when the view model says the assignment should be shown.
                VehicleHolder holder = null;
                if (view != null)
                {
                    holder = view.Tag as VehicleHolder;
                }

                if (holder == null)
                {
                    holder = new VehicleHolder();
                    view = context.LayoutInflater.Inflate(Resource.Layout.VehicleRowView, null);
                    LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.list_item_background);
                    layout.LocalizeTextViews();
                    layout.SetFontAndApplyTheme(context);

                    holder.VehicleName = view.FindViewById<TextView>(Resource.Id.vehicle_name);
                    holder.VehicleType = view.FindViewById<TextView>(Resource.Id.vehicle_type);
                    holder.VehiclePower = view.FindViewById<TextView>(Resource.Id.vehicle_power);
                    holder.VehicleState = view.FindViewById<TextView>(Resource.Id.invoice_state);
                    holder.VehicleCurrentYearKm = view.FindViewById<TextView>(Resource.Id.vehicle_current_year_km);
                    holder.AssignmentSartEndDate = view.FindViewById<TextView>(Resource.Id.vehicle_assignment_dates);
                    holder.VehicleTypeImg = view.FindViewById<ImageView>(Resource.Id.vehicle_type_img);

                    view.Tag = holder;
                }

                ExtendedVehicle eVehicule = vehicle.Item1;
                bool shouldDisplayAssignment = ViewModel.Current.ShouldDisplayVehicleAssignment(vehicle);

                holder.VehicleTypeImg.SetBackgroundResource(eVehicule.VehicleType.GetResourceFromVehiculeType());

                holder.VehicleName.Text = eVehicule.Name;
                holder.VehicleState.Text = eVehicule.StateStr;
                StateStyle vehicleState = eVehicule.StateStyle;
                holder.VehicleState.SetStateColor(vehicleState);

                // Power is hidden for professional vehicles, but its text is still filled.
                holder.VehiclePower.Visibility = eVehicule.IsProfessionalVehicle() ? ViewStates.Gone : ViewStates.Visible;
                holder.VehiclePower.Text = eVehicule.AdministrativePower.ToString() + " " + ViewModel.Current.Localization.GetLocalizedString("vehicle.administrativepower.symbol");

                int currentYear = eVehicule.CurrentYear;
                var distanceUnit = ViewModel.Current.GetDistanceUnitEnum(eVehicule.DistanceUnitSymbol);

                // A null vehicle or a null distance sequence leaves totalKm null, and it is then
                // shown as 0; otherwise the distances are summed, so 120.5 and 79.5 give 200,
                // shown with the vehicle's unit symbol.
                decimal? totalKm = eVehicule?.ComputeCumulativeDistance(currentYear, distanceUnit)?.Sum();

                if (!totalKm.HasValue)
                    totalKm = 0;

                holder.VehicleCurrentYearKm.Text = ViewModel.Current.TryProcessDecimalToString(totalKm.Value) + " " + eVehicule.DistanceUnitSymbol;

                // The localization key is built from the lower-cased enum name, so a type named
                // Car would look up vehicle.type.car.
                holder.VehicleType.Text = ViewModel.Current.Localization.GetLocalizedString("vehicle.type." + eVehicule.VehicleType.ToString().ToLowerInvariant());

                holder.AssignmentSartEndDate.Visibility = shouldDisplayAssignment ? ViewStates.Visible : ViewStates.Gone;
                holder.AssignmentSartEndDate.Text = shouldDisplayAssignment ? vehicle.Item2.StartEndDateStr : string.Empty;
            }

            // Items of any other type fall through every branch and return convertView unchanged,
            // which is null when nothing was recycled.
            return view;
        }

        /// <summary>
        /// Android requires every value from GetItemViewType to lie between 0 and ViewTypeCount
        /// minus one. Only the first item is checked, so the whole list is treated as missions or
        /// invoices according to its first element, and empty lists or other item types use the
        /// base count.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                if (Items.Count > 0)
                {
                    // difficulté pour labéliser les vues sémantiquement, c'est pour ça qu'il y a un nombre LMDAA vues qui ne servent à rien
                    if (Items[0] is ExtendedMission)
                    {
                        return 8;
                    }
                    else if (Items[0] is ExtendedInvoice)
                    {
                        return 3;
                    }
                }

                return base.ViewTypeCount;
            }
        }

        /// <summary>
        /// Mission and invoice rows take their view type from the view model's menu type, so the
        /// list recycles rows only among items with the same menu type; other items use the base
        /// type.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var mission = Items[position] as ExtendedMission;
            var invoice = Items[position] as ExtendedInvoice;
            if (mission != null)
            {
                return ViewModel.Current.GetMissionMenuType(mission);
            }

            if (invoice != null)
            {
                return ViewModel.Current.GetInvoiceMenuType(invoice, null);
            }

            return base.GetItemViewType(position);
        }

        #region CheckBoxAdapterMethods
        /// <summary>
        /// The tag was set to the row's position in GetView, so the new state is recorded against
        /// that position.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // Because I use only one checkbox for all listitems,
            // the button doesn't know which invoice to check, so I keep
            // the positions in a SparseArray (accurately a BooleanArray)
            CheckedItems.Put(buttonView.Tag.ConvertTagToInt(), isChecked);
        }

        /// <summary>
        /// Counts the true entries in CheckedItems; a position unchecked after being touched stays
        /// in the array as false, so the array's size alone is not the count.
        /// </summary>
        public int GetSelectedItemsCount()
        {
            int cnt = 0;

            for (int i = 0; i < this.CheckedItems.Size(); i++)
            {
                if (this.CheckedItems.ValueAt(i))
                    cnt++;
            }

            return cnt;
        }

        /// <summary>
        /// Return check
        /// </summary>
        /// <param name="position">Position to verify</param>
        /// <returns>Is checked</returns>
        public bool IsChecked(int position)
        {
            return this.CheckedItems.Get(position, false);
        }

        /// <summary>
        /// Permet de mettre à jour manuellement la vue
        /// </summary>
        /// <param name="position">Position du checkbox à mettre à jour manuellement</param>
        /// <param name="isChecked">Check state</param>
        public void SetChecked(int position, bool isChecked)
        {
            // The counter moves by one per call in the direction of isChecked, without comparing
            // against the position's previous state; NotifyDataSetChanged then rebinds the rows so
            // their checkboxes show the new array.
            CheckedItemsCount = !isChecked ? --CheckedItemsCount : ++CheckedItemsCount;
            this.CheckedItems.Put(position, isChecked);
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Toogle checke state
        /// </summary>
        /// <param name="position">Position to toggle</param>
        public void Toggle(int position)
        {
            // A position never touched reads as false, so its first toggle checks it.
            this.SetChecked(position, !this.IsChecked(position));
        }

        #endregion
    }


}
