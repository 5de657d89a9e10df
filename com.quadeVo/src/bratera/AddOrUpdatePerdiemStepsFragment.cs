/*
 * Lets the user edit a per diem's ordered trip steps (place, date and time) in a RecyclerView, and
 * for a new per diem also set a title and deduction options. It borrows the PerdiemMobileHelper
 * and TripStepsMobileHelper from the hosting AddOrUpdatePerdiemActivity, so OnCreate must cast the
 * host before OnCreateView reads them. Choosing a place or a date stores the step's position in
 * activeIndex. A place comes back through OnResume via ViewModel.SelectedAddress, a date then a
 * time arrive through OnDateSet and OnTimeSet, and RefreshStepsRecyclerView clears that pending
 * state. Saving from the action bar or the options dialog runs the helper's computation, then
 * either changes page or finishes the activity with a total.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using com.quadevo.bratera.Fragments;
using com.quadevo.bratera.Adapters;
using com.quadeVo;
using com.quadeVo.Image;
using Bratera.Mobile;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Helpers;
using ThemableViews;
using Xamarin.Essentials;

using Context = Android.Content.Context;
using Bratera.Service.Common;

namespace com.quadevo.bratera
{
    /// <summary>
    /// The fragment is itself the callback for the step adapter, the date and time pickers, the
    /// options list and the options dialog's dismissal, so it receives all of those events.
    /// </summary>
    public class AddOrUpdatePerdiemStepsFragment : BaseFragment, IStepAdapterListener, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener, AdapterView.IOnItemClickListener, IDialogInterfaceOnDismissListener, IPerdiemFragmentsLifecycle
    {
        private ViewGroup rootView; 
        private ViewGroup titleView; 
        private ViewGroup infoView;
        private ViewGroup optionsView;
        private RecyclerView stepsRecyclerView;
        private StepAdapter stepAdapter;
        private ListView optionListView;
        /// <summary>
        /// Position of the step whose place or date is being chosen, or -1 when none is; the picker
        /// callbacks and OnResume do nothing to a step while it is -1.
        /// </summary>
        private int activeIndex = -1;
        private bool userIsInteracting = false;
        /// <summary>
        /// Holds the picked calendar day at midnight between OnDateSet and OnTimeSet, which then
        /// adds the picked hour and minute; it is set back to null on refresh.
        /// </summary>
        private DateTime? selectedDate;
        private DatePickerDialog datePicker;
        private TimePickerDialog timePicker;
        private PerdiemMobileHelper perdiemHelper = null;
        private TripStepsMobileHelper tripStepHelper = null;
        private EditText txtName;
        private LinearLayoutManager linearLayoutManager;
        private IMenuItem actionBarSaveButton;
        private AddOrUpdatePerdiemActivity addOrUpdatePerdiemActivity;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // A hard cast, so hosting this fragment in any other activity throws
            // InvalidCastException here.
            this.addOrUpdatePerdiemActivity = (AddOrUpdatePerdiemActivity)Activity;
        }

        private void GetPerdiemHelperInstanceFromParent()
        {
            // Both helpers belong to the parent activity, so changes made here are the ones the
            // activity later reads when it finishes or changes page.
            this.perdiemHelper = addOrUpdatePerdiemActivity.PerdiemHelper;
            this.tripStepHelper = addOrUpdatePerdiemActivity.TripStepsHelper;
            if(this.perdiemHelper != null)
            {
                // Wraps txtName, so InitializeComponents must already have run; the title box is
                // only wired when the parent exposes a per diem helper.
                this.perdiemHelper.SetTitleBox(new AndroidEditText(this.txtName, tableRow: null));
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = (ViewGroup)inflater.Inflate(Resource.Layout.add_or_update_perdiem_steps_fragment, null);
            rootView.LocalizeTextViews();
            rootView.LocalizeEditTextsHint();
            // Order matters here: the views must be found before the helpers are read (txtName is
            // passed to the helper), and the helpers must be set before the step list, the options
            // list and edit mode are configured, because those steps read the helpers.
            InitializeComponents();

            GetPerdiemHelperInstanceFromParent();

            InitStepsRecyclerView();
            InitOptionsListView();
            SetUpEditModeIfNeeded();
            SetUpOptionDialog();
            SetUpTitleView();

            rootView.SetFontAndApplyTheme(Context);

            return rootView;
        }

        private void SetUpTitleView()
        {
            if(this.infoView != null)
            {
                this.infoView.Click += (a, b) =>
                {
                    // Only an OK button is shown; the empty strings leave out the title and the
                    // other two buttons.
                    ViewModel.Current.Device.ShowChoiceMessage(string.Empty, ViewModel.Current.Localization.GetLocalizedString("perDiem.tripsteps.info.message"), ViewModel.Current.Localization.GetLocalizedString("choice.ok"), string.Empty, string.Empty, Activity);
                };
            }
        }

        private void SetUpOptionDialog()
        {
            // The dialog is built every time the view is created and handed to the activity, which
            // decides when to show it. The positive button recomputes expenses through SaveAction,
            // and the negative one only closes it.
            var options = Activity.CreateAlertDialog();
            this.optionsView.SetPadding(32, 32, 32, 32);
            options.SetView(this.optionsView);
            options.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("appBar.list.save"), SaveAction);
            options.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.cancel"), (s, e) => { });
            // Any dismissal, whether by save or cancel, goes through OnDismiss and marks the
            // options as hidden.
            options.SetOnDismissListener(this);
            // Not cancelable, so the dialog can only close through one of its two buttons.
            options.SetCancelable(false);
            this.addOrUpdatePerdiemActivity.OptionsDialog = options.Create();
        }

        /// <summary>
        /// Initialise les composants de la vue du Fragment.
        /// </summary>
        private void InitializeComponents()
        {
            this.txtName = rootView.FindViewById<EditText>(Resource.Id.edTxtPerdiemTitle);
            this.stepsRecyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.listViewSteps);
            this.optionListView = rootView.FindViewById<ListView>(Resource.Id.optionsListView);
            this.titleView = rootView.FindViewById<ViewGroup>(Resource.Id.linearLayout2);
            this.infoView = rootView.FindViewById<ViewGroup>(Resource.Id.linearLayout1);
            this.optionsView = rootView.FindViewById<ViewGroup>(Resource.Id.optionsLinearLayout);
        }

        /// <summary>
        /// Permet d'indiquer que le Perdiem est en mode édition.
        /// </summary>
        private void SetUpEditModeIfNeeded()
        {
            // Edit mode hides the title and info rows, flags the options as hidden and detaches
            // optionsView from its layout. This runs before SetUpOptionDialog hands the same view
            // to the dialog.
            if (!this.perdiemHelper.IsNewItem)
            {
                this.titleView.Visibility = ViewStates.Gone;
                this.infoView.Visibility = ViewStates.Gone;
                this.perdiemHelper.OptionsViewIsHidden = true;
                if (this.optionsView.Parent != null)
                {
                    ((ViewGroup)this.optionsView.Parent).RemoveView(this.optionsView);
                }
            }
            else
            {
                this.optionsView.Visibility = ViewStates.Visible;
                this.titleView.Visibility = ViewStates.Visible;
                this.infoView.Visibility = ViewStates.Visible;
                this.perdiemHelper.OptionsViewIsHidden = false;
            }
        }

        /// <summary>
        /// Applique le thème de l'entreprise aux controls du fragment.
        /// </summary>
        /// <param name="companyTheme">Objet avec les informations du thème de l'entreprise.</param>
        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // Reapplies the font and theme to the whole view tree, not just to direct children.
            this.rootView.SetFontAndApplyTheme(this.Context);
        }

        /// <summary>
        /// Met à jour les lieux de l'étape si nécessaire.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // Returning from the address screen opened by SetStepPlace: when an address was chosen
            // and a step is pending, that step takes the address and the list is redrawn.
            if (ViewModel.SelectedAddress != null && activeIndex > -1)
            {
                this.tripStepHelper.TryUpdateStep(ViewModel.SelectedAddress, activeIndex, false);

                RefreshStepsRecyclerView();
            }
            else
            {
                this.stepAdapter?.NotifyDataSetChanged();
            }
            // Cleared on every resume so a later resume cannot apply an address to the same step
            // again.
            activeIndex = -1;
            userIsInteracting = false;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The item's text comes from the "add" key, but with the check icon it works as the
            // save button; OnOptionsItemSelected matches it by reference.
            this.actionBarSaveButton = menu.Add(new Java.Lang.String(ViewModel.Current.Localization.GetLocalizedString("appBar.list.add")));
            this.actionBarSaveButton.SetShowAsAction(ShowAsAction.IfRoom);
            this.actionBarSaveButton.SetIcon(Resource.Drawable.baseline_check_white_48dp);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == this.actionBarSaveButton)
            {
                //On met à jour les indemnités journalières seulement pour le cas de la création d'un nouveau perdiem
                //un perdiem existant est mis à jour via la page des indemnités journalières
                if (perdiemHelper.IsNewItem)
                {
                    // Disabled to block a second submission while the form is processed;
                    // TryProcessForm enables it again only on failure.
                    item.SetEnabled(false);
                    TryProcessForm();
                }
                else
                {
                    // For an existing per diem, the helper decides, from the new-item flag, the
                    // options-hidden flag and the current expenses, whether the activity must show
                    // its edit alert. Otherwise all daily expenses are updated in one batch and
                    // the activity closes with the updated total.
                    if (this.tripStepHelper.ShouldDisplayTripStepsEditAlert(this.perdiemHelper.IsNewItem, this.perdiemHelper.OptionsViewIsHidden, perdiemHelper.PerdiemExpenses))
                    {
                        this.addOrUpdatePerdiemActivity.ShowEditPerDiemTripAlert();
                    }
                    else
                    {
                        this.perdiemHelper.BatchUpdateAllPerdiemDailyExpenses();
                        this.addOrUpdatePerdiemActivity.FinishPerdiemActivityAndUpdatePerdiemExpenses(this.perdiemHelper.UpdatedPerdiemTotalValue);
                    }
                }
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Initialise le recyclerView contenant les étapes avec un adapter de step.
        /// </summary>
        private void InitStepsRecyclerView()
        {
            // The adapter gets the helper's own step list, so changes the helper makes show up
            // after NotifyDataSetChanged. Steps cannot be edited when the invoice is read-only.
            this.stepAdapter = new StepAdapter(
                Context,
                this.stepsRecyclerView,
                this.tripStepHelper.PerdiemOrMileageTripSteps,
                this,
                isMileageContext: false,
                isEnabled: !this.perdiemHelper.Invoice.IsReadOnly, this.tripStepHelper);

            this.stepsRecyclerView.SetAdapter(this.stepAdapter);
            this.linearLayoutManager = new LinearLayoutManager(Context);
            //Recycler view
            this.stepsRecyclerView.SetLayoutManager(this.linearLayoutManager);
            this.stepsRecyclerView.NestedScrollingEnabled = false;
            this.stepAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Initialise la listView des options.
        /// </summary>
        private void InitOptionsListView()
        {
            // Each deduction item is a tuple: Item2 is the label shown and Item3 is its initial
            // checked state. List positions equal tuple indexes, and OnItemClick relies on that.
            var entries = this.perdiemHelper.DeductionItems.ConvertAll((t) => t.Item2);
            var adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItemMultipleChoice, entries);
            this.optionListView.Adapter = adapter;
            for (int i = 0; i < perdiemHelper.DeductionItems.Count; i++)
            {
                if (perdiemHelper.DeductionItems[i].Item3)
                {
                    this.optionListView.SetItemChecked(i, true);
                }
            }
            this.optionListView.OnItemClickListener = this;
            adapter.NotifyDataSetChanged();
        }

        // Save deduction item state from the options list view
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Reads the check state the ListView now holds at that position and stores it in the
            // helper under the same index.
            this.perdiemHelper.UpdateDeductionState(position, this.optionListView.IsItemChecked(position));
        }

        #region Steps methods

        public void TryAddStep(int position)
        {
            // The helper decides whether another step may be added; if not, nothing changes. After
            // an insert, the list scrolls to the row after the one tapped, so adding from row 2
            // scrolls to row 3.
            if(tripStepHelper.CanAddNewStep(false))
            {
                this.tripStepHelper.TryAddNewStep(position);
                RefreshStepsRecyclerView();
                this.ScrollToPosition(position + 1);
            }
        }

        public async System.Threading.Tasks.Task TryDeleteStep(int position)
        {
            // Positions past the end of the step list are ignored. After a delete, the list
            // scrolls to the previous row, so deleting row 3 scrolls to row 2.
            if (position < this.tripStepHelper.PerdiemOrMileageTripSteps.Count)
            {
                this.tripStepHelper.TryDeleteStep(position, false);
                RefreshStepsRecyclerView();
                // After deleting at 0, this scrolls to 0.
                this.ScrollToPosition(Math.Max(position - 1, 0));
            }
        }

        public void SetStepPlace(int position)
        {
            // The position is kept so OnResume can apply the address chosen in the autocomplete
            // screen to this step.
            this.activeIndex = position;
            var targetActivity = new Intent(Context, typeof(MileageAutoCompleteActivity));
            // The autocomplete screen starts with empty address and location text, flagged as a
            // per diem search using the automobile vehicle type.
            targetActivity.PutExtra("AddressAutoComplete", string.Empty);
            targetActivity.PutExtra("LocationAutoComplete", string.Empty);

            targetActivity.PutExtra("IsForPerdiem", true);
            targetActivity.PutExtra("VehicleType", VehicleType.Automobile.ToString());

            StartActivity(targetActivity);
        }

        public void SetCountry(int position)
        {
            // Cette méthode n'est plus implémentée avec le nouveau calcul des indémnités journalières mais n'est pas retiré seulement à cause de l'héritage.
        }

        public void SetStepDate(int position)
        {
            // Out-of-range positions are ignored. The picker opens on the step's own date when it
            // has one, otherwise on the helper's default date.
            if (position >= 0 && position < this.tripStepHelper.PerdiemOrMileageTripSteps.Count)
            {
                this.activeIndex = position;
                this.selectedDate = this.tripStepHelper.PerdiemOrMileageTripSteps[this.activeIndex].TripStep.TripDateTime;
                if (selectedDate.HasValue && selectedDate.Value > DateTime.MinValue)
                {
                    // Android date pickers count months from 0, so a step in month 3 is passed as
                    // 2.
                    this.datePicker = Activity.CreateDatePickerDialog(this, selectedDate.Value.Year, selectedDate.Value.Month - 1, selectedDate.Value.Day);
                }
                else
                {
                    var date = MobileHelper.GetDefaultDate(false);
                    this.datePicker = Activity.CreateDatePickerDialog(this, date.Year, date.Month - 1, date.Day);

                }
                this.datePicker.ShowSafe(Activity);
            }
        }

        #endregion Steps methods

        /// <summary>
        /// Méthode appellé lorsque l'on choisi une date dans le datePicker, met à jour la date séléctionné puis appel
        /// la méthode onTimeSet.
        /// </summary>
        /// <param name="view">Vue du datePicker.</param>
        /// <param name="year">Année sélectionnée.</param>
        /// <param name="month">Mois sélectionné.</param>
        /// <param name="dayOfMonth">Jour sélectionné.</param>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // Picks left open after a refresh, when activeIndex is back to -1, are ignored.
            if (this.activeIndex > -1)
            {
                if (selectedDate.HasValue && selectedDate.Value > DateTime.MinValue)
                {
                    // The time picker starts on the step's existing hour and minute in 24-hour
                    // format. selectedDate then becomes the chosen day at midnight; month + 1
                    // turns the picker's 0-based month back into 1 to 12, so 2 becomes 3.
                    this.timePicker = new TimePickerDialog(Context, this, this.selectedDate.Value.Hour, this.selectedDate.Value.Minute, true);
                    selectedDate = new DateTime(year, month + 1, dayOfMonth);
                }
                else
                {
                    var date = MobileHelper.GetDefaultDate(true);
                    this.timePicker = new TimePickerDialog(Context, this, date.Hour, date.Minute, true);
                    selectedDate = new DateTime(year, month + 1, dayOfMonth);
                }

                this.timePicker.ShowSafe(Activity);
            }
        }

        /// <summary>
        /// Méthode appellé lorsque l'on choisi l'heure dans le datePicker, met à jour la date séléctionnée.
        /// </summary>
        /// <param name="view">Vue du timePicker.</param>
        /// <param name="hourOfDay">L'heure sélectionnée.</param>
        /// <param name="minute">Les minutes sélectionnées.</param>
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // The time is added to the midnight date, so picking 14:30 adds 14 hours 30 minutes.
            // The step is updated, then the refresh clears activeIndex and selectedDate.
            if (this.activeIndex > -1 && this.selectedDate.HasValue && this.selectedDate.Value > DateTime.MinValue)
            {
                    TimeSpan ts = new TimeSpan(0, hourOfDay, minute, 0);
                    this.selectedDate = this.selectedDate.Value.Add(ts);
                this.tripStepHelper.TryUpdateStep(this.selectedDate.Value, this.activeIndex);

                RefreshStepsRecyclerView();
            }
        }

        public void RefreshStepsRecyclerView()
        {
            // Besides redrawing the rows, this ends any pending place or date edit, so later
            // picker callbacks no longer reach a step.
            this.stepAdapter.NotifyDataSetChanged();
            this.activeIndex = -1;
            this.selectedDate = null;
        }

        private async void TryProcessForm()
        {
            // The helper gets RunOnUiThread to dispatch UI work. In the result, Item1 carries
            // success and message, and Item2 the position of the step at fault. A null result
            // leaves the save button disabled.
            var result = await this.perdiemHelper.TryProcessForm(Activity.RunOnUiThread, Activity);
            if (result != null)
            {
                if (result.Item1.IsSuccess)
                {
                    // A new per diem finishes with a zero total passed to the activity.
                    this.addOrUpdatePerdiemActivity.FinishPerdiemActivityAndUpdatePerdiemExpenses(decimal.Zero);
                }
                else
                {
                    this.actionBarSaveButton.SetEnabled(true);
                    ViewModel.Current.Device.ShowChoiceMessage(string.Empty, result.Item1.Message, ViewModel.Current.Localization.GetLocalizedString("choice.ok"), string.Empty, string.Empty, Activity);
                    // The list only scrolls when the helper returned a step position above its
                    // default error index.
                    if (result.Item2 > PerdiemMobileHelper.DefaultErrorIndex)
                    {
                        this.ScrollToPosition(result.Item2);
                    }
                }
            }
        }

        /// <summary>
        /// Enregistre les modifications du perdiem actuel.
        /// Calcule alors les indemnités journalière et le remboursement associé.
        /// Passe alors à la page du résultat (la page de la liste des indemnités).
        /// </summary>
        /// <param name="sender">L'élément du menu sur lequel il a été appuyé</param>
        /// <param name="e">Les données sur le message d'alerte (vide car click sur le bouton "enregistrer")</param>
        private void SaveAction(object sender, DialogClickEventArgs e)
        {
            // Runs when the options dialog's save button is pressed; the dismissal that follows
            // marks the options as hidden.
            RecomputeNewPerdiemExpenses();
        }

        /// <summary>
        /// Met à jour les données de la vue puis les indémnités et navigue vers le résumé.
        /// </summary>
        private async void RecomputeNewPerdiemExpenses()
        {
            // Item3 of the result is used two ways: as the total passed to the activity on
            // success, and as the step position to scroll to on failure.
            var perdiemTripResult = await this.perdiemHelper.TryUpdatePerdiemExpenses();

            if (perdiemTripResult != null)
            {
                if (perdiemTripResult.Item1.IsSuccess && perdiemTripResult.Item2 != null)
                {
                    // The daily expenses page is shown only when the options are still visible and
                    // the user asked for that page; in every other case the activity finishes with
                    // the computed total.
                    if (!this.perdiemHelper.OptionsViewIsHidden && this.addOrUpdatePerdiemActivity.UserCalledDailyExpensesPage)
                    {
                        addOrUpdatePerdiemActivity.SetPage(addOrUpdatePerdiemActivity.DailyExpensesFragmentIndex);
                    }
                    else
                    {
                        this.addOrUpdatePerdiemActivity.FinishPerdiemActivityAndUpdatePerdiemExpenses(perdiemTripResult.Item3);
                    }

                }
                else
                {
                    ViewModel.Current.Device.ShowChoiceMessage(string.Empty, perdiemTripResult.Item1.Message, ViewModel.Current.Localization.GetLocalizedString("choice.ok"), string.Empty, string.Empty, Activity);
                    if (perdiemTripResult.Item3 > PerdiemMobileHelper.DefaultErrorIndex)
                    {
                        ScrollToPosition((int)perdiemTripResult.Item3);
                    }
                }
            }
        }

        /// <summary>
        /// Permet d'indiquer que l'utilisateur a fermé le dialog des options.
        /// </summary>
        /// <param name="dialog">Dialog qui a ouvert la méthode.</param>
        public void OnDismiss(IDialogInterface dialog)
        {
            // Read later by OnOptionsItemSelected, which passes this flag to
            // ShouldDisplayTripStepsEditAlert.
            this.perdiemHelper.OptionsViewIsHidden = true;
        }

        /// <summary>
        /// Réimplémente la méthode ONResumeFragment appelée par son père hors cycle de vie.
        /// </summary>
        public void OnResumeFragment()
        {
            // Called by the parent activity outside the fragment lifecycle; it only redraws the
            // rows and leaves any pending edit state as it is.
            stepAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Permet de faire défiler l'IHM à la position souhaitée.
        /// </summary>
        /// <param name="position">Position où défiler le recyclerView.</param>
        public void ScrollToPosition(int position)
        {
            // Scrolls through the RecyclerView's layout manager with an animated scroll and no
            // scroll state.
            this.stepsRecyclerView.GetLayoutManager().SmoothScrollToPosition(this.stepsRecyclerView, null, position);
        }

    }
}
