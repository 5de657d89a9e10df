/*
 * Binds a list of trip steps to recycled step_row rows for per-diem or mileage trips, showing each
 * step's place, date and title along with add and delete controls. Taps come into one OnClick,
 * which reads the row position from the view's Tag and forwards it to the IStepAdapterListener.
 * After an add or a delete it revalidates the steps through the shared TripStepsMobileHelper. That
 * helper also decides when the add image shows, formats addresses and records places typed while
 * offline. Deleting takes two taps: one control reveals the delete button for a few seconds before
 * it fades away.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.App;
using System.Drawing;
using Android.Graphics;
using Android.Util;
using Acr.UserDialogs;
using ThemableViews;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Helpers;
using Bratera.Service.Common;
using com.quadeVo;
using Android.Text;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model.DB;

namespace com.quadevo.bratera.Adapters
{
    public class StepAdapter : RecyclerView.Adapter, View.IOnClickListener
    {
        /// <summary>
        /// When false, bound rows get no click listeners, the place field is disabled and the add
        /// image is hidden; in mileage mode the delete image is hidden too.
        /// </summary>
        private bool isEnabled = true;
       
        private Context context;

        /// <summary>
        /// Rows map one-to-one onto this list: ItemCount is its count and every position indexes
        /// into it directly.
        /// </summary>
        public List<PerdiemOrMileageTripStep> Steps;

        private IStepAdapterListener stepAdapterListener;

        /// <summary>
        /// Delete buttons and add images are keyed by adapter position and overwritten on each
        /// bind; OnClick and ToggleButtonsOfflineMode look views up here.
        /// </summary>
        private Dictionary<int, Button> deleteButtons = new Dictionary<int, Button>();

        private Dictionary<int, ImageView> addButtons = new Dictionary<int, ImageView>();

        /// <summary>
        /// Holds only the latest reveal timer; each reveal assigns a new one.
        /// </summary>
        private Timer deleteButtonTimer;

        /// <summary>
        /// Number of seconds a revealed delete button stays visible before it hides itself.
        /// </summary>
        public const int deleteButtonTimeout = 3;

        public const float deleteButtonEnabledOpacity = 1.0f;

        public const float deleteButtonDisabledOpacity = 0f;

        /// <summary>
        /// Fade durations in milliseconds: 500 to show the delete button and 1000 to hide it.
        /// </summary>
        public const long deleteButtonEnableSpeed = 500;

        public const long deleteButtonDisableSpeed = 1000;

        /// <summary>
        /// Mileage mode hides the date, lets the place fill the row, shows favorite icons and keeps
        /// offline typing instead of refusing it.
        /// </summary>
        private bool isMileageContext;

        private TripStepsMobileHelper tripStepsMobileHelper;

        private RecyclerView recyclerView { get; set; }

        /// <summary>
        /// Attached to each place field once, when its holder is created.
        /// </summary>
        private EventHandler<TextChangedEventArgs> cityChangedEvent;

        /// <summary>
        /// True while OnBindViewHolder writes the place text, so the TextChanged handler can tell
        /// binding apart from typing.
        /// </summary>
        private bool isBindingPlace;


        public StepAdapter(Context context, RecyclerView recyclerView, List<PerdiemOrMileageTripStep> steps, IStepAdapterListener stepAdapterListener, bool isMileageContext, bool isEnabled, TripStepsMobileHelper tripStepsMobileHelper)
        {
            this.context = context;
            this.recyclerView = recyclerView;
            this.Steps = steps;
            this.stepAdapterListener = stepAdapterListener;
            this.isMileageContext = isMileageContext;
            this.isEnabled = isEnabled;
            this.tripStepsMobileHelper = tripStepsMobileHelper;

            // Does nothing while online. Offline, per-diem steps only get a red error toast;
            // mileage steps take the typed text as the place, mark the step's address as offline
            // and refresh the grey state of every add image.
            cityChangedEvent = (sender, e) =>
            {

                if (!IsOnline())
                {
                    if (!isMileageContext)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Empty)
                        {
                            Message = ViewModel.Current.Localization.GetLocalizedString(
                                              "exception.form.internetError"),
                            Position = ToastPosition.Bottom,
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White
                        });
                        return;
                    }
                    var editTextView = sender as EditText;
                    // Text changes made by binding are skipped, so only typing by the
                    // user stores an offline address.
                    if (editTextView != null && editTextView.HasWindowFocus && !isBindingPlace)
                    {
                        // The row position comes from the Tag set during binding.
                        var stepPosition = editTextView.Tag.ConvertTagToInt();
                        var placeOrCountry = e.Text.ToString();

                        // Only the typed place text is stored; the remaining location arguments
                        // are passed as null.
                        tripStepsMobileHelper.UpdateTripStepGoogleMapData(stepPosition, placeOrCountry, null, null, null);
                        tripStepsMobileHelper.SetOfflineAddress(stepPosition);
                        ToggleButtonsOfflineMode();
                    }
                }
            };
        }

        /// <summary>
        /// Re-applies the greyed or normal look to every add image recorded so far.
        /// </summary>
        public void ToggleButtonsOfflineMode()
        {
            if (!addButtons.IsNullOrEmpty())
            {
                foreach (var addButton in addButtons)
                {
                    ToggleSingleAddButton(addButton.Value);                  
                }
            }
        }

        public void ToggleSingleAddButton(ImageView bottomImageView)
        {
            // When CheckSteps returns false, a zero-saturation filter renders the image grey;
            // otherwise the filter is removed and the image shows its normal colors.
            if (!tripStepsMobileHelper.CheckSteps())
            {
                ColorMatrix matrix = new ColorMatrix();
                matrix.SetSaturation(0);
                bottomImageView.SetColorFilter(new ColorMatrixColorFilter(matrix));
                return;
            }
            bottomImageView.ClearColorFilter();
        }

        /// <summary>
        /// Converts dp to pixels using the screen density and rounds to the nearest integer: 56 dp
        /// at density 2.625 gives 147 px, and 10 dp at density 1.5 gives 15 px.
        /// </summary>
        public static int ActualStepRowHeight(Context context, double exactDp)
        {
            var displayMetrics = context.Resources.DisplayMetrics;
            return Convert.ToInt32(exactDp * displayMetrics.Density);
        }

        public override int ItemCount => Steps.Count;

        private void InitializeViewForMileage(StepViewHolder holder)
        {
            // The date column is hidden and the place layout gets weight 1, so the place takes up
            // the freed width.
            holder.DatetimeView.Visibility = ViewStates.Gone;
            ((LinearLayout.LayoutParams)holder.PlaceViewLayout.LayoutParameters).Weight = 1f;
        }

        /// <summary>
        /// Sets every view state again on each call, because holders are recycled: first visibility
        /// and hints by step kind, then the add and delete controls, the place and date texts, and
        /// finally the position tags and click listeners.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var holderView = holder as StepViewHolder;
            var step = Steps[position];

            // Recorded per position so clicks and offline refreshes can find this row's views
            // later; a recycled holder simply replaces the entry.
            deleteButtons[position] = holderView.DeleteButton;
            addButtons[position] = holderView.BottomImageView;

            if (isMileageContext)
            {
                InitializeViewForMileage(holderView);
            }

            // The hint for an empty date is the default date, formatted in the user's culture with
            // the same pattern used for real dates below.
            holderView.TxtdatetimeView.Hint = NoteDeFraisPortable.Model.ViewModelHelpers
                .ToLocalizedShortDateString(MobileHelper.GetDefaultDate(false, false), ViewModel.Current.User.GetCulture(),
                "ddd dd MMM yyy HH:mm")
                .UppercaseFirstChar();

            holderView.TxtPlaceView.Hint = ViewModel.Current.Localization.GetLocalizedString("perDiem.tripsteps.step.place.placeholder").UppercaseFirstChar();
            holderView.DeleteImageView.Visibility = ViewStates.Visible;
            holderView.BottomImageView.Visibility = ViewStates.Visible;
            holderView.PlaceView.Visibility = ViewStates.Visible;
            holderView.TxtPlaceView.Clickable = isEnabled;
            holderView.TxtPlaceView.LongClickable = isEnabled;
            // Because the place field can't take focus, a tap goes through the click listener to
            // SetStepPlace instead of opening the keyboard.
            holderView.TxtPlaceView.Focusable = false;

            var departurePlacePlaceHolder = isMileageContext ? "mileage.tripsteps.departure.place.placeholder" : "perDiem.tripsteps.departure.place.placeholder";
            var stepPlacePlaceHolder = isMileageContext ? "mileage.tripsteps.step.place.placeholder" : "perDiem.tripsteps.step.place.placeholder";

            if (step != null)
            {
                // Departure, arrival and return rows have no delete image. A per-diem return row
                // hides the place entirely, while a mileage return row keeps it with the step
                // placeholder.
                switch (step.TripStepPosition)
                {
                    case TripStepPostionEnum.Departure:
                        holderView.DeleteImageView.Visibility = ViewStates.Gone;
                        holderView.BottomImageView.Visibility = ViewStates.Visible;
                        holderView.PlaceViewImage.Visibility = ViewStates.Visible;
                        holderView.TxtPlaceView.Hint = ViewModel.Current.Localization.GetLocalizedString(departurePlacePlaceHolder);
                        break;
                    case TripStepPostionEnum.Arrival:
                        holderView.DeleteImageView.Visibility = ViewStates.Gone;
                        holderView.BottomImageView.Visibility = ViewStates.Visible;
                        holderView.PlaceViewImage.Visibility = ViewStates.Visible;
                        holderView.TxtPlaceView.Hint = ViewModel.Current.Localization.GetLocalizedString(stepPlacePlaceHolder);
                        break;
                    case TripStepPostionEnum.RoundTripReturn:
                        holderView.DeleteImageView.Visibility = ViewStates.Gone;
                        holderView.BottomImageView.Visibility = ViewStates.Visible;
                        holderView.PlaceViewImage.Visibility = ViewStates.Visible;
                        if (!isMileageContext)
                        {
                            holderView.PlaceView.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            holderView.TxtPlaceView.Hint = ViewModel.Current.Localization.GetLocalizedString(stepPlacePlaceHolder);
                        }
                        break;
                    default:
                        holderView.DeleteImageView.Visibility = ViewStates.Visible;
                        holderView.BottomImageView.Visibility = ViewStates.Visible;
                        holderView.PlaceViewImage.Visibility = ViewStates.Visible;
                        holderView.TxtPlaceView.Hint = ViewModel.Current.Localization.GetLocalizedString(stepPlacePlaceHolder);
                        break;
                }
            }

            // This replaces whatever the switch set for the add image: the helper decides for each
            // position, and a disabled row never shows it.
            holderView.BottomImageView.Visibility = tripStepsMobileHelper.ShouldShowAddButton(position, isMileageContext) && isEnabled ? ViewStates.Visible : ViewStates.Gone;

            if (isMileageContext)
            {
                ToggleSingleAddButton(holderView.BottomImageView);
                ShowOrHideFavoritePlaceIcon(step, holderView);
                // In mileage mode the delete image shows only when there are more than two steps
                // and the row is enabled; for example, it is hidden with 2 steps and visible with
                // 3.
                holderView.DeleteImageView.Visibility = tripStepsMobileHelper.PerdiemOrMileageTripSteps.Count > 2 && isEnabled ? ViewStates.Visible : ViewStates.Gone;
            }

            holderView.DeleteButton.Text = ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete");
            // Each bind starts with the delete button hidden and disabled, without animation, so a
            // recycled row never shows a button that was revealed for another position.
            ToggleDeleteButton(false, false, holderView.DeleteButton);

            if (!String.IsNullOrWhiteSpace(step?.Title))
            {
                holderView.StepTitleLabel.Text = step.Title;
            }

            // Only the place updates are wrapped, because the TextChanged handler is attached to
            // the place field alone.
            isBindingPlace = true;
            // Without map data the field is cleared, so its hint shows instead of an address.
            if (step != null && step.TripStep.GoogleMapsData != null)
            {
                UpdateLabel(holderView.TxtPlaceView,tripStepsMobileHelper.GetTripStepAddress(step, isMileageContext, position), false);
            }
            else
            {
                UpdateLabel(holderView.TxtPlaceView, string.Empty, false);
            }
            isBindingPlace = false;

            // A date equal to DateTime.MinValue counts as unset and leaves the field empty, which
            // shows the default-date hint.
            if (step != null && step.TripStep.TripDateTime is { } tripDateTime && tripDateTime > DateTime.MinValue)
            {
                UpdateLabel(holderView.TxtdatetimeView, ViewModelHelpers
                    .ToLocalizedShortDateString(tripDateTime, ViewModel.Current.User.GetCulture(), "ddd dd MMM yyy HH:mm"), false);
            }
            else
            {
                UpdateLabel(holderView.TxtdatetimeView, string.Empty, false);
            }

            if (step != null)
            {
                if (step.TripStepPosition.Equals(TripStepPostionEnum.Step))
                {
                    // Intermediate steps get their position appended; for example, a title of
                    // "Step" at position 2 reads "Step 2".
                    holderView.StepTitleLabel.Text = holderView.StepTitleLabel.Text + " " + position;
                }
            }

            // Each clickable view carries its position in Tag for OnClick; when the adapter is
            // disabled the listener is cleared, so taps do nothing.
            SetTagAndClickEvent(holderView.DeleteImageView, position, isEnabled);
            SetTagAndClickEvent(holderView.DeleteButton, position, isEnabled);
            SetTagAndClickEvent(holderView.DatetimeView, position, isEnabled);
            SetTagAndClickEvent(holderView.TxtdatetimeView, position, isEnabled);
            SetTagAndClickEvent(holderView.TxtPlaceView, position, isEnabled);
            SetTagAndClickEvent(holderView.BottomImageView, position, isEnabled);
            holderView.TxtPlaceView.Enabled = isEnabled;

            // Fonts and drawable colors follow the company theme on every bind.
            holderView.ContraintSteps.SetFontAndApplyTheme(context);
            holderView.IndicatorView.Background.ApplyThemeOnDrawable(context, ViewModel.Current.CompanyThemeHandler.CompanyTheme, 10);
            holderView.StepLineView.Background.ApplyThemeOnDrawable(context, ViewModel.Current.CompanyThemeHandler.CompanyTheme, 0);

            if (!isMileageContext)
            {
                holderView.TxtPlaceView.Clickable = isEnabled;
                holderView.TxtPlaceView.SetOnClickListener(isEnabled ? this : null);
            }
            else
            {
                holderView.TxtPlaceView.Clickable = isEnabled;
                holderView.TxtPlaceView.SetOnClickListener(isEnabled ? this : null);
            }
        }

        private void SetTagAndClickEvent(View view, int position, bool isEnabled)
        {
            view.Tag = position;
            view.SetOnClickListener(isEnabled ? this : null);
        }

        /// <summary>
        /// Expects a non-null step. A company favorite takes precedence when both favorite flags
        /// are set; without map data, or with neither flag, the icon is hidden.
        /// </summary>
        public void ShowOrHideFavoritePlaceIcon(PerdiemOrMileageTripStep step, StepViewHolder stepViewHolder)
        {
            if (step.TripStep?.GoogleMapsData != null)
            {
                if (step.TripStep.GoogleMapsData.IsCompanyFavorite || step.TripStep.GoogleMapsData.IsUserFavorite)
                {
                    stepViewHolder.FavoriteAdressImageView.Visibility = ViewStates.Visible;
                    stepViewHolder.FavoriteAdressImageView.SetImageResource(
                        step.TripStep.GoogleMapsData.IsCompanyFavorite
                            ? Resource.Drawable.ic_favourite
                            : Resource.Drawable.ic_my_favourite);

                    return;
                }  
            }

            stepViewHolder.FavoriteAdressImageView.Visibility = ViewStates.Gone;
        }

        private bool IsOnline()
        {
            return ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext);
        }

        /// <summary>
        /// Sets the opacity to fully visible or fully invisible, fading over 500 ms to show or 1000
        /// ms to hide when animated. Enabled changes at once, so a button that is fading out
        /// already ignores taps.
        /// </summary>
        private void ToggleDeleteButton(bool shouldEnable, bool shouldAnimate, Button deleteButton)
        {
            if (shouldAnimate)
            {
                deleteButton.Animate().Alpha(shouldEnable ? deleteButtonEnabledOpacity : deleteButtonDisabledOpacity).SetDuration(shouldEnable ? deleteButtonEnableSpeed : deleteButtonDisableSpeed);
            }
            else
            {
                deleteButton.Alpha = shouldEnable ? deleteButtonEnabledOpacity : deleteButtonDisabledOpacity;
            }

            deleteButton.Enabled = shouldEnable;
        }

        /// <summary>
        /// Every call in this class passes false, which gives black text.
        /// </summary>
        private void UpdateLabel(TextView label, string value, bool isPlaceholder)
        {
            this.UpdateLabel(label, value);
            label.SetTextColor(isPlaceholder ? Android.Graphics.Color.LightGray : Android.Graphics.Color.Black);
        }

        private void UpdateLabel(TextView label, string value)
        {
            // The text is stored with its first character uppercased.
            label.Text = value.UppercaseFirstChar();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with attachToRoot false because the RecyclerView attaches rows itself.
            var itemView = LayoutInflater.From(parent.Context).Inflate
                (Resource.Layout.step_row, parent, false);

            var viewHolder = new StepViewHolder(itemView, parent);

            // Subscribing here rather than in OnBindViewHolder means a recycled holder keeps
            // exactly one subscription.
            viewHolder.TxtPlaceView.TextChanged += cityChangedEvent;
            return viewHolder;
        }

        /// <summary>
        /// Dispatches by view id and takes the row position from the Tag set in OnBindViewHolder.
        /// Being async lets the delete path await the listener before the steps are revalidated.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.txtPlaceView:
                    stepAdapterListener.SetStepPlace(v.Tag.ConvertTagToInt());
                    break;
                case Resource.Id.delete_txt_view_id:
                    await stepAdapterListener.TryDeleteStep(v.Tag.ConvertTagToInt());
                    // Revalidation runs only after the listener's delete task has completed.
                    tripStepsMobileHelper.RevalidateStepInfo(tripStepsMobileHelper.PerdiemOrMileageTripSteps);
                    break;
                case Resource.Id.bottomImageView:
                    stepAdapterListener.TryAddStep(v.Tag.ConvertTagToInt());
                    tripStepsMobileHelper.RevalidateStepInfo(tripStepsMobileHelper.PerdiemOrMileageTripSteps);
                    break;
                case Resource.Id.txtdatetimeView:
                case Resource.Id.DatetimeView:
                    stepAdapterListener.SetStepDate(v.Tag.ConvertTagToInt());
                     break;            
                case Resource.Id.delete_button_id:

                    var deleteButton = deleteButtons[v.Tag.ConvertTagToInt()];

                    // The first tap fades the delete button in and starts a timer that hides it
                    // after deleteButtonTimeout seconds; a tap while it is enabled fades it out at
                    // once.
                    if (!deleteButton.Enabled)
                    {
                        ToggleDeleteButton(true, true, deleteButton);

                        // The callback runs on a thread-pool thread, so the change is posted to
                        // the UI thread when the context is an Activity; otherwise the button is
                        // hidden directly, without animation. A zero period makes the timer fire
                        // only once.
                        deleteButtonTimer = new Timer((e) =>
                        {
                            var activity = context as Activity;
                            if (activity != null)
                            {
                                activity.RunOnUiThread(() =>
                                {
                                    ToggleDeleteButton(false, true, deleteButton);
                                });
                            }
                            else
                            {
                                ToggleDeleteButton(false, false, deleteButton);
                            }
                        }, null, TimeSpan.FromSeconds(deleteButtonTimeout), TimeSpan.Zero);
                    }
                    else
                    {
                        ToggleDeleteButton(false, true, deleteButton);
                    }
                    
                    break;   
                default:
                   break;           
            }
        }
    }
}
