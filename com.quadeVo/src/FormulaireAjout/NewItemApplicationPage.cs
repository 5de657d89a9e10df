/*
 * Runs the shared Android activity behind the forms that create or edit invoices, mileage items,
 * missions and vehicles, while subclasses supply item loading, form processing, the return
 * confirmation and rule notifications. InitLocalItem reads the launching intent to decide between
 * a new and an existing item, stores it in the protected item field and applies read-only mode.
 * The options menu is built from context.IsNewItem and the concrete activity type, and each menu
 * choice is routed to a save, duplicate, credit, delete, dissociate, validate or vehicle
 * enable/disable flow. All of these read the same item and NewItemContext, so InitLocalItem has to
 * finish before they are used; several handlers dereference item directly. Saving goes through
 * AddFormItem, which calls TryProcessForm and can call itself again with relaxed validation once
 * the user accepts a warning.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using AndroidX.AppCompat.App;
using com.quadevo.bratera;
using com.quadevo.bratera.Utils.CustomWidgets;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using com.quadevo.bratera.CustomWidget;
using Android.Views;
using Android.Widget;
using NoteDeFraisPortable.Device;
using ThemableViews;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable;

namespace com.quadeVo.FormulaireAjout;

public abstract class NewItemApplicationPage : BaseActivity
{
    /// <summary>
    /// Set by SetUpProjectAndRefreshCustomFieldsValues from the second value returned by
    /// GetIsVisibleAndShouldResetProject, and read later by SetupProject. SetupProject therefore
    /// uses whatever the last refresh computed, or false if no refresh has run yet.
    /// </summary>
    protected bool shouldResetProject = false;
    protected TextView pb, txtAttachedFilesCount, txtTagsCount;
    protected EditText pc;
    protected LinearLayout layoutAttachedFiles, layoutSeeTranslatedInvoice;
    protected ImageView imageFeaturesInfoIcon;
    /// <summary>
    /// The entity being edited. It stays null until InitLocalItem loads it. The menu, navigation
    /// and save flows then cast it to Invoice, Mission or Vehicle to choose their behaviour.
    /// </summary>
    protected ABindableWithSyncStateAndReadOnly item = null;
    /// <summary>
    /// True when the launching intent carried a non-empty "vehicleList" extra. In that case
    /// NavigateBackFromVehicle takes the normal back path instead of returning a VehicleId result
    /// to the caller.
    /// </summary>
    protected bool isFromVehicleList = false;
    /// <summary>
    /// Assigned by AddFormItem around the tapped menu item so that vehicle submission can re-enable
    /// it later. It stays null when AddFormItem is called without a menu item.
    /// </summary>
    protected Action<bool> enableOrDisableMenuItem;
    /// <summary>
    /// Shared form state: new/existing flag, selected category, project, country and dates, custom
    /// field values, dynamic views and the UI context. The constructor creates it with empty
    /// dictionaries, IsNewItem set to true and the current UTC time.
    /// </summary>
    protected NewItemContext<IView, NoteDeFraisPortable.Helpers.IUIContext> context;

    #region abstract methods
    /// <summary>
    /// Each form validates and persists here. A null result produces no reaction in AddFormItem. A
    /// failed result shows its message, and if it is a warning, accepting it calls AddFormItem
    /// again with the VAT, CIF/NIF and mission trip checks set to accepted.
    /// </summary>
    protected abstract Task<ValidationResult> TryProcessForm(bool editMode, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false);
    /// <summary>
    /// When this returns true, NavigateToBackActivity asks for confirmation before leaving.
    /// </summary>
    protected abstract bool ShowReturnConfirmation();
    /// <summary>
    /// Called by InitLocalItem with the "Guid" extra, or with Guid.Empty when only a credit invoice
    /// was passed.
    /// </summary>
    protected abstract Task<ABindableWithSyncStateAndReadOnly> GetItemAndFillForm(Guid id);
    protected abstract Task<ABindableWithSyncStateAndReadOnly> GetNewItem();
    protected abstract void ShowHideRuleNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues = null, bool shouldSetValueOnFlatRateRule = false);
    #endregion

    #region overrided methods
    /// <summary>
    /// Records a tracking event tagged with the page title, then builds the empty form context
    /// before any item is loaded.
    /// </summary>
    public NewItemApplicationPage(string title) : base(title)
    {
        ViewModel.Current.Device.AppCenterTrackEvent($"NewItemApplicationPage - {title}", new Dictionary<string, string> { { "Item.Id", item?.Id.ToString() } });
        context = new NewItemContext<IView, NoteDeFraisPortable.Helpers.IUIContext>(new Dictionary<Guid, List<CustomFieldValue>>(), new Dictionary<Guid, CustomFieldValue>(), new Dictionary<Guid, CustomFieldValue>(), new Dictionary<Guid, IView>(), true, null, null, null, null, DateTime.UtcNow);
    }

    protected async Task InitLocalItem(bool isAddInvoiceActivity = false, bool isAddVehicleActivity = false)
    {
        //Attention si j'appele cette méthode dans OnCreate, les éléments dynamiques ne s'initialisent pas à cause du délai
        //Le délai crée par ListExpenseItem.GetSelectedExpenseItem sur item
        if (item == null)
        {
            // "Guid" identifies an existing item. "CreditInvoice" marks a credit form opened from
            // GetCreditIntent.
            string extraId = Intent.GetStringExtra("Guid");
            string extraCreditInvoice = Intent.GetStringExtra("CreditInvoice");

            // Only a null "CreditInvoice" counts as absent; an empty string still leads to the
            // existing-item path. Example: no "Guid" plus a serialized credit invoice calls
            // GetItemAndFillForm(Guid.Empty) with IsNewItem set to false.
            if (string.IsNullOrEmpty(extraId) && extraCreditInvoice == null)
            {
                context.IsNewItem = true;
                item = await GetNewItem();
            }
            else
            {
                context.IsNewItem = false;
                item = await GetItemAndFillForm(string.IsNullOrEmpty(extraId) ? Guid.Empty : new Guid(extraId));
            }

            // This runs only on the first load, because the whole block is skipped once item is
            // set.
            var vehicleListId = Intent.GetStringExtra("vehicleList");
            isFromVehicleList = !string.IsNullOrEmpty(vehicleListId);
        }

        if (item != null)
        {
            var isReadOnly = item.IsReadOnly;

            if (isAddVehicleActivity)
            {
                // For vehicles, the item's own read-only flag survives only when the vehicle
                // workflow exists, and the personal-vehicle block can then force it on. Example: a
                // read-only vehicle without workflow becomes editable unless that block is active.
                isReadOnly = isReadOnly & ViewModel.Current.HasWorkflowByVehicles();
                // reapply personal vehicle blockage
                var isReadOnlyFromPersonalVehicles = SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings);
                isReadOnly = isReadOnly || isReadOnlyFromPersonalVehicles;
            }

            // Invoice forms always call SetReadOnlyMode, passing false when the item is editable.
            // Other forms touch the elements only when the item is read-only.
            if (isReadOnly || isAddInvoiceActivity)
            {
                SetReadOnlyMode(isReadOnly);
            }
        }
    }

    /// <summary>
    /// A count already cached in ViewModel.InvoiceAttachedFilesCount wins over the item's own
    /// count. The cache is seeded from the item only while it is null, and a non-invoice item
    /// yields 0.
    /// </summary>
    protected void SetAttachedFilesCount()
    {
        if (ViewModel.InvoiceAttachedFilesCount == null)
            ViewModel.InvoiceAttachedFilesCount = (item as Invoice)?.AttachedFilesCount;

        txtAttachedFilesCount.Text = ViewModel.Current.TryProcessIntToString(ViewModel.InvoiceAttachedFilesCount ?? 0);
        // The accessibility description is the displayed count followed directly by the localized
        // attachment label.
        txtAttachedFilesCount.ContentDescription = txtAttachedFilesCount.Text + ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.attachment.button");
    }

    protected void SetTagsCount()
    {
        var invoice = item as Invoice;
        // Shows 0 when the item is not an invoice or has no extended invoice or tags.
        txtTagsCount.Text = ViewModel.Current.TryProcessIntToString(invoice?.ExtendedInvoice?.Tags?.Count ?? 0);
    }


    /// <summary>
    /// Takes the first child of the activity's content frame, which is the root of the form layout,
    /// and enables or disables every element below it.
    /// </summary>
    public void SetReadOnlyMode(bool isReadOnly)
    {
        var mContentView = FindViewById<ViewGroup>(Android.Resource.Id.Content);
        var relativeLayout = (ViewGroup)mContentView.GetChildAt(0);
        relativeLayout.DisableElements(isReadOnly);
    }

    public void NavigateToBackActivity(bool doConfirmation = true)
    {
        // Vehicles set a Canceled result first, so the calling screen sees a cancel unless a later
        // SetResult replaces it.
        if (item as Vehicle != null)
        {
            SetResult(Result.Canceled);
        }


        if (doConfirmation && ShowReturnConfirmation())
        {
            var mission = item as Mission;
            var vehicle = item as Vehicle;
            var invoice = item as Invoice;

            string title = string.Empty;

            // ne pas afficher le titre si on est pas sur une invoice ni un mileage
            if (invoice != null)
            {
                // Mileage invoices use "invoice.form.title" as the title, and other invoices use
                // the cancel title. Items that are neither invoice, mission nor vehicle keep an
                // empty title key.
                title = invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.IsMileage ? "invoice.form.title" : "invoice.form.cancelTitle";
            }
            else if (mission != null)
            {
                title = "mission.form.cancelTitle";
            }
            else if (vehicle != null)
            {
                title = vehicle != null ? "vehicle.form.cancelTitle" : title;
            }

            // The body key depends on the type and on new versus edit. Example: an existing
            // mission gives "mission.form.edit.cancelBody", and anything that is neither mission
            // nor vehicle uses the invoice keys.
            var body = mission != null ? (context.IsNewItem ? "mission.form.new.cancelBody" : "mission.form.edit.cancelBody") :
                vehicle != null ? (context.IsNewItem ? "vehicle.form.new.cancelBody" : "vehicle.form.edit.cancelBody") :
                context.IsNewItem ? "invoice.form.new.cancelBody" : "invoice.form.edit.cancelBody";

            var backDialog = this.CreateAlertDialog();
            backDialog.SetTitle(ViewModel.Current.Localization.GetLocalizedString(title))
                .SetMessage(ViewModel.Current.Localization.GetLocalizedString(body))
                .SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.no"),
                    (object a, DialogClickEventArgs b) =>
                    {
                        // Answering no only closes the dialog, so the user stays on the form.
                        backDialog.Dispose();
                    })
                .SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.yes"),
                    new System.EventHandler<DialogClickEventArgs>((object a, DialogClickEventArgs b) =>
                    {
                        CleanUpAttachedFilesQueueIfNeededAndGoBack();
                    }))
                .ShowSafe(this);

            // Returns here so that leaving happens only from the dialog's yes button and not a
            // second time below.
            return;
        }
        CleanUpAttachedFilesQueueIfNeededAndGoBack();
    }

    /// <summary>
    /// Overridable so a form can finish pending work on attached files before leaving. The base
    /// version just finishes the activity.
    /// </summary>
    protected virtual void CleanUpAttachedFilesQueueIfNeededAndGoBack()
    {
        //Default implementation of NewItemApplicationPage doesn't have any background work on attached files
        //Only AddInvoiceActivity has
        this.Finish();
    }

    public void SetRulesNotification(RulesResult result, ExpandableTextView readOnlyIndicator)
    {
        // A null result leaves the indicator exactly as it was.
        if (result != null)
        {
            // With more than one affected rule in the view model's current list, the indicator
            // shows a generic summary that opens the broken rules list. The arrow is rotated to
            // 270 when collapsed and to 90 when expanded.
            if (ViewModel.Current.CurrentInvoiceAffectedRules != null && ViewModel.Current.CurrentInvoiceAffectedRules.Count > 1)
            {
                readOnlyIndicator.TitleText = ViewModel.Current.Localization.GetLocalizedString("rule.multiple.broken");
                readOnlyIndicator.DetailsText = ViewModel.Current.Localization.GetLocalizedString("rule.multiple.access");
                readOnlyIndicator.OnClickAction = () => { NavigateToRulesListPage(); };
                readOnlyIndicator.ExpandCollapseButton.Rotation = readOnlyIndicator.isCollapsed ? 270 : 90;
                readOnlyIndicator.SetBackgroundResource(Resource.Drawable.orange_background_radius_4);
            }
            else
            {
                // With a single rule, the indicator shows that rule's own title and message, takes
                // its colour from SetRuleBackgroundColor (which also gets the expanded state) and
                // loses any click action.
                readOnlyIndicator.TitleText = result.Title;
                readOnlyIndicator.DetailsText = result.Message;
                SetRuleBackgroundColor(result, readOnlyIndicator, !readOnlyIndicator.isCollapsed);
                readOnlyIndicator.ExpandCollapseButton.Rotation = 0;
                readOnlyIndicator.OnClickAction = null;
            }
        }
    }

    void NavigateToRulesListPage()
    {
        ViewModel.NavigationService.NavigateTo(BrateraPages.BrokenRulesListPage, null);
    }

    protected async Task SetUpProjectAndRefreshCustomFieldsValues(MileageMobileHelpers mileage = null)
    {
        // Item1 of the returned pair decides project visibility and Item2 decides whether the
        // selected project must be cleared. It uses the current spinner values, project, category,
        // country and dates.
        var isVisibleAndShouldResetProject =
            ViewModel.Current.GetIsVisibleAndShouldResetProject(context.SelectedSpinnerCustomFieldValuesDic, context.SelectedProject?.Id, context.SelectedCategory, context.SelectedCountry, (item as Invoice), context.SelectedDates, context.SelectedCategory.IsMileage());
        shouldResetProject = isVisibleAndShouldResetProject.Item2;

        // Passed to ShowOrHideProject as a callback so that it can rebuild every custom field
        // dropdown on the UI thread. Each change re-evaluates the rule notification for the
        // current invoice.
        Action refreshLists = () =>
        {
            var invoice = item as Invoice;
            CustomFieldHelpers.RefreshAllCustomFieldsDropDown(invoice, null, context, mileage,
                        (newInvoice, customFieldsValue, isCategoryChanged) => ShowHideRuleNotification(item as Invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged),
                        ViewModel.Current, RunOnUiThread);
        };

        await CustomFieldHelpers.ShowOrHideProject(isVisibleAndShouldResetProject.Item1, context, item as Invoice, shouldResetProject, mileage, (newInvoice, customFieldsValue, isCategoryChanged) => ShowHideRuleNotification(item as Invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged), RunOnUiThread, ViewModel.Current, refreshLists);
    }

    /// <summary>
    /// Declared async void, so callers cannot await it. The first project check runs on a worker
    /// thread while a loading dialog is shown, and the view updates are handed to dispatch.
    /// </summary>
    protected async void SetupProject(Invoice invoice, Action<Action> dispatch, Country selectedCountry, MileageMobileHelpers mileage)
    {
        await Task.Run(() =>
        {
            using (new DisposableLoadingDialog(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading"), this))
            {
                var shouldShowProject = ViewModel.Current.ShouldDisplayProject(invoice, context.SelectedCategory, selectedCountry, context.GetSelectedCustomFieldValues(), context.SelectedDates);
                dispatch(async () =>
                {
                    // The dropdowns are rebuilt only when the project was visible in the
                    // background check.
                    if (shouldShowProject)
                    {
                        CustomFieldHelpers.RefreshAllCustomFieldsDropDown(invoice, null, context, mileage,
                                    (newInvoice, customFieldsValue, isCategoryChanged) => ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, isCategoryChanged),
                                    ViewModel.Current);
                    }
                    // Evaluated again inside the dispatched work, so ShowOrHideProject gets the
                    // value for the selections as they are after the dropdown refresh.
                    var isVisible = ViewModel.Current.ShouldDisplayProject(invoice, context.SelectedCategory, selectedCountry, context.GetSelectedCustomFieldValues(), context.SelectedDates);
                    // This rule callback always reports a category change (true), unlike the one
                    // used in SetUpProjectAndRefreshCustomFieldsValues.
                    await CustomFieldHelpers.ShowOrHideProject(isVisible, context, invoice, shouldResetProject, mileage, (newInvoice, customFieldsValue, newIsCategoryChanged) => ShowHideRuleNotification(invoice, context.SelectedSpinnerCustomFieldValuesDic, true), dispatch, ViewModel.Current);
                    // Invalidates the content and requests a new layout so that shown or hidden
                    // project rows are measured and drawn again.
                    FindViewById(Android.Resource.Id.Content).Invalidate();
                    FindViewById(Android.Resource.Id.Content).RequestLayout();
                });
            }
        });
    }

    public void NavigateToAttachedFilesActivity(string objectType = "NoteDeFraisPortable.Model.Invoice")
    {
        // objectType defaults to the invoice type name. Other forms pass their own type, and
        // IsNewItem tells the attachments screen whether the item exists yet.
        ViewModel.NavigationService.NavigateToAttachedFiles(item, context.IsNewItem, objectType, null, this);
    }

    public void ShowTagsListPopup()
    {
        var invoice = item as Invoice;
        // Only invoices have tags, so the popup does nothing for missions and vehicles.
        if (invoice != null)
        {
            ViewExtensions.DisplayAlertDialog(ViewModelHelpers.GetTagsListStr(invoice.ExtendedInvoice),
                ViewModel.Current.Localization.GetLocalizedString("invoice.form.simpleTag"));
        }
    }

    public void NavigateToNotificationMessagesActivity(List<NotificationMessage> notificationMessages)
    {
        Intent intent = new Intent(this, typeof(NotificationMessagesActivity));
        // The JSON extra is added only for a non-empty list. Otherwise the messages activity
        // starts without the "notificationmessages" extra.
        if (!notificationMessages.IsNullOrEmpty())
        {
            intent.PutExtra("notificationmessages", SerializationHelpers.ToSerializedString(notificationMessages, SerializationType.Json));
        }
        StartActivity(intent);
    }

    /// <summary>
    /// Each optional value is added as a JSON or string extra only when present. IsReadOnly is
    /// always passed, so item must already be loaded.
    /// </summary>
    public void NavigateToMileageCalculationDetailsPage(MileageExpenses mileageExpenses, string mileageCurrency, MileageCalculationDetails mileageCalculationDetails)
    {
        Intent intent = new Intent(this, typeof(MileageCalculationDetailsActivity));
        if (mileageExpenses != null)
        {
            intent.PutExtra("mileageCalculationDetails",
                mileageExpenses != null
                    ? SerializationHelpers.ToSerializedString(mileageExpenses, SerializationType.Json)
                    : null);
        }

        if (!String.IsNullOrEmpty(mileageCurrency))
        {
            intent.PutExtra("Currency", mileageCurrency);
        }

        intent.PutExtra("IsReadOnly", item.IsReadOnly);

        if (mileageCalculationDetails != null)
        {
            intent.PutExtra("MileageMobileHelperValues", SerializationHelpers.ToSerializedString(mileageCalculationDetails, SerializationType.Json));
        }

        StartActivity(intent);
    }

    public override void OnBackPressed() => NavigateToBackActivity();

    /// <summary>
    /// A new item gets a single add action with the done icon. Existing missions and invoices get
    /// their menus from type-specific extensions, and vehicles always get the vehicle menu with the
    /// new-item flag.
    /// </summary>
    public override bool OnCreateOptionsMenu(IMenu menu)
    {
        try
        {
            if (context.IsNewItem)
            {
                var menuItem = menu.Add(0, Constants.itemIdAdd, 0, ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"));
                menuItem.SetShowAsAction(ShowAsAction.IfRoom);
                menuItem.SetIcon(Resource.Drawable.ic_done_white_18dp);
            }
            else
            {
                if ((this is AddMissionActivity))
                {
                    (item as Mission).ToMissionMenu(menu);
                }
                else if ((this is AddInvoiceActivity))
                {
                    (item as Invoice).ToInvoiceMenu(menu);
                }
            }

            if ((this is AddVehicleActivity))
            {
                (item as Vehicle).ToVehicleMenu(menu, context.IsNewItem);
            }
        }
        catch (Exception ex)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>()
                    {
                        {"Item is null", (item == null).ToString()},
                        {"Item.Id", item?.Id.ToString()},
                        {"Is New Item", context.IsNewItem.ToString()},
                        {"Menu item is null", (menu == null).ToString()},
                        {"Is ViewModel Initialized", ViewModel.Current.IsViewModelInitialized.ToString()}
                    };
            ViewModel.Current.Device.AppCenterReportException(ex, properties, fromHandler: false);
            ViewModel.Current.Device.AppCenterTrackEvent("OnCreateOptionsMenu", properties);
        }
        return true;
    }

    public override bool OnOptionsItemSelected(IMenuItem menuItem)
    {
        // Home triggers the back navigation, and the switch below still runs with the same id
        // afterwards.
        if (menuItem.ItemId == Android.Resource.Id.Home)
        {
            NavigateToBackActivity();
        }

        switch (menuItem.ItemId)
        {
            case Constants.itemIdAdd:
                // Saves with the duplicate invoice check turned on.
                AddFormItem(menuItem, true);
                return true;
            case Constants.itemIdDuplicate:
                DuplicateItem();
                return true;
            case Constants.itemIdCredit:
                var invoice = item as Invoice;
                // A credit cannot be made from an invoice that is already a credit, nor from one
                // that already has a credit. Only after both checks does it open the credit form.
                if (invoice?.ExtendedInvoice != null && invoice.ExtendedInvoice.GetIsCredit())
                {
                    ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.credit.archived.exception"));
                }
                else if (invoice?.ExtendedInvoice != null && ViewModel.Current.IsInvoiceHasCredit(invoice.ExtendedInvoice.Id))
                {
                    ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.credit.secondTime.exception"));
                }
                else
                {
                    CreateMileageItem(invoice);
                }
                return true;
            case Constants.itemIdDelete:
                // A read-only invoice can still be deleted when GetInvoiceMenuType returns 2.
                // Every other read-only item only gets an informative dialog.
                if (item.IsReadOnly)
                {
                    var invoiceToDelete = item as Invoice;
                    if (invoiceToDelete != null && ViewModel.Current.GetInvoiceMenuType(invoiceToDelete, null) == 2)
                    {
                        DeleteItem();
                    }
                    else
                    {
                        var deleteDialogBox = this.CreateAlertDialog();
                        deleteDialogBox.SetMessage(ViewModel.Current.Localization.GetLocalizedString("item.readonly.delete"))
                            .SetPositiveButton("OK", (object s, DialogClickEventArgs e) =>
                            {
                                deleteDialogBox.Dispose();
                            });
                        deleteDialogBox.ShowSafe(this);
                    }
                }
                else if (!context.IsNewItem)
                {
                    DeleteItem();
                }
                return true;
            case Constants.itemIdDissociate:
                DissociateItem();
                return true;
            case Constants.itemIdExport:
                OpenExportedFormatList();
                return true;
            case Constants.itemIdValidateOrSubmit:
                if (this.GetType() == typeof(AddVehicleActivity))
                {
                    // on veut la save and submit seulement si le véhicule proviens du backend (on bloque les vehicules personnels avec la feature add personal vehicle : businessRule_AddPersonalVehicle )
                    if (context.IsNewItem || (item as Vehicle).State == VehicleState.BeingMaintaine || (item as Vehicle).State == VehicleState.Draft)
                    {
                        AddFormItem(menuItem, true, saveAndSubmitVehicule: true);
                        return true;
                    }
                }

                // A mission with a pending transaction shows an explanatory message instead of
                // being validated.
                if (item is Mission mission && mission.ExtendedMission != null && ViewModel.Current.MissionHasPendingTransaction(mission.ExtendedMission))
                {
                    ViewModel.Current.ShowMessageDialogForMissionDisabledValidateAction(this);
                }
                else
                {
                    DisableIconAndSendToValidation(menuItem);
                }

                return true;
            case Constants.itemIdClose:
                DisableIconAndSendToValidation(menuItem);
                return true;
            case Constants.itemIdActive:
                // Reactivation runs at once and reloads the page, while disabling, below, first
                // asks for confirmation and then leaves the form.
                DisableEnableVehicle(true);
                return true;
            case Constants.itemIdDisable:
                var title = "vehicle.form.disableTitle";
                var body = "vehicle.form.edit.disableBody";

                var backDialog = this.CreateAlertDialog();
                backDialog.SetTitle(ViewModel.Current.Localization.GetLocalizedString(title))
                    .SetMessage(ViewModel.Current.Localization.GetLocalizedString(body))
                    .SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.no"),
                        (object a, DialogClickEventArgs b) =>
                        {
                            backDialog.Dispose();
                        })
                    .SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.yes"),
                        new System.EventHandler<DialogClickEventArgs>((object a, DialogClickEventArgs b) =>
                        {
                            DisableEnableVehicle(false);
                        }))  // User clicked Yes button
                                                                .ShowSafe(this);
                return true;
            default:
                return base.OnOptionsItemSelected(menuItem);
        }
    }

    #endregion

    /// <summary>
    /// The icon is dimmed to MediumAlpha and the item disabled while validation runs. For a
    /// self-managed draft mission, ValidateOrSubmitOrClose returns as soon as its confirmation
    /// dialog is shown, so the item is re-enabled before the user answers.
    /// </summary>
    private async void DisableIconAndSendToValidation(IMenuItem menuItem)
    {
        //On veut empecher le doublon d'envoi car on va recreer l'objet et il faut attendre que ça soit ok pour le recréer
        menuItem.SetEnabled(false);
        menuItem.Icon.Alpha = Constants.MediumAlpha;

        await ValidateOrSubmitOrClose();

        menuItem.SetEnabled(true);
        menuItem.Icon.Alpha = Constants.FullAlpha;
    }

    #region Public Methods
    /// <summary>
    /// Both menu actions make the same view model call. The flag only chooses between reloading
    /// this page and leaving without confirmation.
    /// </summary>
    public void DisableEnableVehicle(bool refreshPage)
    {
        ViewModel.Current.DisableVehicle(RunOnUiThread, item as Vehicle, this);
        if (refreshPage)
        {
            RefreshPage();
        }
        else
        {
            NavigateToBackActivity(false);
        }
    }

    public async Task DissociateItem()
    {
        // When offline, the method returns without showing any message, unlike DeleteItem.
        if (ViewModel.Current.IsOnline())
        {
            var alert = this.CreateAlertDialog();
            alert.SetMessage(ViewModel.Current.Localization.GetLocalizedString("invoice.form.dissociateMessage"));
            alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.dissociate.invoice"), async (s, e) =>
            {
                // Leaves only after the dissociation call has completed.
                await ViewModel.Current.DissociateItem(RunOnUiThread, this.item, this);
                NavigateToBackActivity(false);
            });
            alert.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.cancel"), (s, e) => { });
            alert.Create().ShowSafe(this);
        }
    }

    public void DeleteItem()
    {
        if (ViewModel.Current.IsOnline())
        {
            var deleteDialogBox = this.CreateAlertDialog();

            if (item is Mission mission)
            {
                // A mission with invoices offers three choices: the positive button calls
                // UnassignAndDeleteInvoicesFromMission, the negative button calls DeleteFormItem,
                // and the neutral button cancels. The message includes the invoice count.
                if (mission.ExtendedMission.InvoicesCount > 0)
                {
                    deleteDialogBox.SetMessage(ViewModel.Current.Localization.GetLocalizedString("mission.form.deleteMessage", mission.ExtendedMission.InvoicesCount));
                    deleteDialogBox.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.delete.mission"), (s, e) =>
                    {
                        ViewModel.Current.UnassignAndDeleteInvoicesFromMission(RunOnUiThread, mission, this);
                        NavigateToBackActivity(false);
                    });
                    deleteDialogBox.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.delete.invoices"), (s, e) =>
                    {
                        DeleteFormItem();
                        NavigateToBackActivity(false);
                    });
                    deleteDialogBox.SetNeutralButton(ViewModel.Current.Localization.GetLocalizedString("choice.cancel"), (s, e) => { });
                    deleteDialogBox.Create().ShowSafe(this);
                    return;
                }

                deleteDialogBox.SetMessage(ViewModel.Current.Localization.GetLocalizedString("mission.form.deleteMessage.noInvoice"));
            }
            else
            {
                // The message key is built from the type, for example "vehicle.form.deleteMessage"
                // for a vehicle and "invoice.form.deleteMessage" for anything else that is not a
                // mission.
                deleteDialogBox.SetMessage(ViewModel.Current.Localization.GetLocalizedString((item is Vehicle ? "vehicle" : "invoice") + ".form.deleteMessage"));
            }

            deleteDialogBox.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("item.form.deleteYes"), (s, e) =>
            {
                DeleteFormItem();
                NavigateToBackActivity(false);
            });
            deleteDialogBox.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("item.form.deleteNo"), (s, e) => { });
            deleteDialogBox.Create().ShowSafe(this);
            return;
        }
        // Deletion needs connectivity, so offline users get a warning toast instead of a dialog.
        ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), String.Empty, ToastState.Warning, this);
    }

    /// <summary>
    /// Empty by default, so the export menu choice does nothing unless a form overrides this.
    /// </summary>
    protected virtual void OpenExportedFormatList()
    {
    }

    public async Task ValidateOrSubmitOrClose()
    {
        if (item is Mission)
        {
            // Self-managed users confirm before a draft mission is processed. All other missions
            // go straight to ValidateOrSubmitOrCloseMission.
            if ((item as Mission).State == MissionState.Draft && ViewModel.Current.User.IsSelfManager)
            {
                var alert = this.CreateAlertDialog();
                alert.SetMessage(ViewModel.Current.Localization.GetLocalizedString("mission.form.closemessage"));
                alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.yes"), async (s, e) =>
                {
                    await ValidateOrSubmitOrCloseMission();
                });
                alert.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.no"), (s, e) => { });
                alert.Create().ShowSafe(this);
            }
            else
            {
                await ValidateOrSubmitOrCloseMission();
            }
        }
        else if (item is Vehicle && ViewModel.Current.HasWorkflowByVehicles())
        {
            // The casts assume this is an AddVehicleActivity. RefreshPage is passed as the
            // completion step, and vehicles without the workflow or other item types do nothing
            // here.
            await ViewModel.Current.SubmitVehicleAndAttachedFilesInMemory(item as Vehicle, RunOnUiThread, (this as AddVehicleActivity).AddVehicleHelper, context.IsNewItem, this, RefreshPage, context.IsNewItem);
        }
    }

    public async Task ValidateOrSubmitOrCloseMission()
    {
        await ViewModel.Current.ValidateOrSubmitOrClose((item as Mission).ExtendedMission, RunOnUiThread, this, RefreshPage);
    }

    /// <summary>
    /// Finishes and restarts the same intent with no transition animation, so InitLocalItem reloads
    /// the item from the same extras.
    /// </summary>
    public void RefreshPage()
    {
        this.Finish();
        OverridePendingTransition(0, 0);
        this.StartActivity(this.Intent);
    }

    public async void DuplicateItem()
    {
        var invoice = item as Invoice;
        if (ViewModel.Current.IsOnline())
        {
            // Only online, duplicable invoices go to the duplication screen as JSON. Otherwise the
            // alert lists the Ready and Validated state names as its arguments.
            if (invoice != null && invoice.IsDuplicable)
            {
                Intent intent = new Intent(this, typeof(com.quadevo.bratera.Activities.Forms.InvoiceDuplicationActivity));
                intent.PutExtra("invoiceToDuplicate", SerializationHelpers.ToSerializedString(invoice, SerializationType.Json));
                StartActivity(intent);
            }
            else
            {
                ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.duplicate.alertNotification",
                    ViewModel.Current.Localization.GetLocalizedString("invoice.State.Ready"),
                    ViewModel.Current.Localization.GetLocalizedString("invoice.State.Validated")));
            }
        }
        else
        {
            ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"));
        }
    }

    public void CreateMileageItem(Invoice invoice)
    {
        if (ViewModel.Current.IsOnline())
        {
            Intent i = GetCreditIntent(invoice);
            // No intent is built without an invoice and its extended invoice, for example when the
            // item is a mission, so nothing happens.
            if (i == null) return;

            // The current form is finished before the credit form starts, and the intent itself
            // carries ClearTop.
            this.Finish();
            this.StartActivity(i);
        }
        else
        {
            ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), String.Empty, ToastState.Warning, this);
        }
    }

    private Intent GetCreditIntent(Invoice invoice)
    {
        if (invoice != null && invoice.ExtendedInvoice != null)
        {
            // => pour une facture/MO, on veut passer par les méthodes existantes pour obtenir la une invoice et une extendedInvoice credit
            // => pour une facture, GetCreditInvoice retourne une invoice (facture) et une extendedInvoice credit (facture)
            // => pour un mileage, on appelle GetCreditMileage à la place de GetCreditInvoice dans cette méthode uniquement
            // => GetCreditMileage retourne une invoice (mileage) et une extendedInvoice credit (facture)
            var creditInvoice = invoice.ExtendedInvoice.IsMileage ?
                ViewModel.Current.GetCreditMileage(invoice) :
                ViewModel.Current.GetCreditInvoice(invoice);

            Intent intent;
            var isMileage = creditInvoice.ExtendedInvoice.IsMileage;

            if (isMileage)
            {
                intent = new Intent(this, typeof(com.quadevo.bratera.AddMileageActivity));
            }
            else
            {
                intent = new Intent(this, typeof(AddInvoiceActivity));
            }

            // The invoice and its extended invoice are serialized separately, and
            // GetDeserializedCreditInvoice joins them again with SetExtendedInvoice.
            var serializedInvoice = SerializationHelpers.ToSerializedString(creditInvoice, SerializationType.Json);
            intent.PutExtra("CreditInvoice", serializedInvoice);

            var serializedExtendedInvoice = SerializationHelpers.ToSerializedString(creditInvoice.ExtendedInvoice, SerializationType.Json);
            intent.PutExtra("CreditExtendedInvoice", serializedExtendedInvoice);

            intent.SetFlags(ActivityFlags.ClearTop);

            return intent;
        }
        return null;
    }

    public Invoice GetDeserializedCreditInvoice()
    {
        // Returns an empty new Invoice unless both credit extras are present.
        var invoice = new Invoice();
        if (Intent.HasExtra("CreditInvoice") && Intent.HasExtra("CreditExtendedInvoice"))
        {
            invoice = SerializationHelpers.FromSerializedString<Invoice>(Intent.GetStringExtra("CreditInvoice"), SerializationType.Json);
            var extInvoice = SerializationHelpers.FromSerializedString<ExtendedInvoice>(Intent.GetStringExtra("CreditExtendedInvoice"), SerializationType.Json);
            invoice.SetExtendedInvoice(extInvoice);
        }
        return invoice;
    }

    /// <summary>
    /// Save add informations.
    /// </summary>
    /// <param name="menuItem">Menu item.</param>
    public async Task AddFormItem(IMenuItem menuItem, bool shouldCheckDuplicatedInvoices, bool ignoreVATValidation = false, bool saveAndSubmitVehicule = false, bool ignoreCIFNIFValidation = false, bool missionOrderTripWarningAlertAccepted = false)
    {
        if (menuItem != null)
        {
            // The menu item stays disabled while the form is processed. It is re-enabled on
            // failure, or later through enableOrDisableMenuItem during vehicle submission.
            menuItem.SetEnabled(false);
            enableOrDisableMenuItem = new Action<bool>((isEnabled) => menuItem.SetEnabled(isEnabled));
        }

        // Edit mode is off for new items and for credits not yet stored locally. Example: a credit
        // opened from CreateMileageItem whose id GetInvoice cannot find is processed as an insert.
        var editMode = !(((item as Invoice)?.GetIsCredit() ?? false) && ViewModel.Current.GetInvoice((item as Invoice).Id) == null) && !context.IsNewItem;

        var result = await TryProcessForm(editMode, shouldCheckDuplicatedInvoices, ignoreVATValidation, saveAndSubmitVehicule, ignoreCIFNIFValidation, missionOrderTripWarningAlertAccepted);

        if (result == null)
        {
        }
        else if (!result.IsSuccess)
        {
            if (menuItem != null)
            {
                menuItem.SetEnabled(true);
            }

            var alert = this.CreateAlertDialog();
            alert.SetMessage(result.Message);
            alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString(result.PositiveActionLocalizationKey), async (_, _) =>
            {
                alert.Dispose();
                if (result.IsWarning)
                {
                    // After the user accepts a warning, the duplicate check stays on only if that
                    // warning was not the duplicate invoice message. Example: accepting the
                    // duplicate warning turns the check off for the retry.
                    shouldCheckDuplicatedInvoices = shouldCheckDuplicatedInvoices && (string.IsNullOrWhiteSpace(result.Message) || !result.Message.Equals(ViewModel.Current.Localization.GetLocalizedString("invoice.duplicated.message"), StringComparison.OrdinalIgnoreCase));
                    // Retries with VAT and CIF/NIF validation ignored and the mission trip warning
                    // marked as accepted, keeping the vehicle submit flag.
                    await AddFormItem(menuItem, shouldCheckDuplicatedInvoices, true, saveAndSubmitVehicule: saveAndSubmitVehicule, ignoreCIFNIFValidation: true, missionOrderTripWarningAlertAccepted: true);
                }
            });
            // Only warnings get a cancel button. For errors, the positive button just closes the
            // dialog.
            if (result.IsWarning)
            {
                alert.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.cancel"), (_, _) =>
                {
                    alert.Dispose();
                });
            }

            var dialog = alert.Create();
            // The dialog cannot be dismissed by touching outside it or pressing back, so the user
            // must pick one of its buttons.
            dialog.SetCanceledOnTouchOutside(false);
            dialog.SetCancelable(false);
            dialog.ShowSafe(this);
        }
        else
        {
            if (item is Vehicle && saveAndSubmitVehicule)
            {
                // After a successful save, a vehicle flagged for submission is submitted with its
                // attachments, and NavigateBackFromVehicle runs as the completion step.
                await ViewModel.Current.SubmitVehicleAndAttachedFilesInMemory(item as Vehicle, RunOnUiThread, (this as AddVehicleActivity).AddVehicleHelper, context.IsNewItem, this, () => NavigateBackFromVehicle(), saveAndSubmitVehicule, enableOrDisableMenuItem);
            }
            else
            {
                NavigateBackFromVehicle();
            }
        }
    }

    public void NavigateBackFromVehicle()
    {
        // A vehicle form opened from somewhere other than the vehicle list returns Ok with a
        // "VehicleId" extra. Every other case leaves without confirmation.
        if (item is Vehicle && !isFromVehicleList)
        {
            var intent = new Intent();
            SetResult(Result.Ok, intent);
            intent.PutExtra("VehicleId", (item as Vehicle).Id.ToString());
            Finish();
        }
        else
        {
            NavigateToBackActivity(false);
        }
    }

    public void DeleteFormItem()
    {
        ViewModel.Current.DeleteItem(RunOnUiThread, item, this);
    }

    public void ShowHideViewIndicator(ExpandableTextView viewIndicator, bool viewIndicatorExpanded, bool show)
    {
        if (show)
        {
            viewIndicator.Enabled = true;
            viewIndicator.DisableElements(false);
            viewIndicator.Visibility = ViewStates.Visible;
            // Adds a layout listener each time the indicator is shown. The expanded flag is a
            // captured copy, so each listener toggles the indicator at most once, on the first
            // layout pass after it was added.
            viewIndicator.ViewTreeObserver.GlobalLayout += (object a, EventArgs b) =>
            {
                if (!viewIndicatorExpanded)
                {
                    viewIndicator.Toggle();
                    viewIndicatorExpanded = true;
                }
            };
        }
        else
        {
            // Hiding disables the indicator and its children as well as setting it to Gone.
            viewIndicator.Enabled = false;
            viewIndicator.DisableElements(true);
            viewIndicator.Visibility = ViewStates.Gone;
        }
    }

    public void ShowHideFields(FieldStateEnum fieldState, params View[] viewFields)
    {
        // Hidden fields are cleared by default.
        ShowHideFields(fieldState, true, viewFields);
    }

    public void ShowHideFields(FieldStateEnum fieldState, bool shouldEmptyField, params View[] viewFields)
    {
        foreach (var viewField in viewFields)
        {
            // A hidden field is optionally emptied and set to Gone. Any other state makes it
            // visible and lets the state decide whether the mandatory marker is shown.
            if (fieldState == FieldStateEnum.Hidden)
            {
                if (shouldEmptyField)
                {
                    viewField.EmptyField();
                }
                viewField.Visibility = ViewStates.Gone;
            }
            else
            {
                viewField.Visibility = ViewStates.Visible;
                fieldState.SetMandatoryIndicatorIfNeeded(viewField);
            }
        }
    }

    public void SetRuleBackgroundColor(RulesResult rulesResult, ExpandableTextView readOnlyIndicator, bool extended)
    {

        // Error uses the bordered orange background. Warning and Success use radius_3 for
        // flat-rate rules and radius_4 otherwise. Unchecked goes white and hides the indicator,
        // and any other state changes nothing.
        switch (rulesResult.State)
        {
            case RulesResultState.Error:
                readOnlyIndicator.SetBackgroundResource(Resource.Drawable.orange_background_radius_border_3);
                ShowHideViewIndicator(readOnlyIndicator, extended, true);
                break;
            case RulesResultState.Warning:
            case RulesResultState.Success:
                if (rulesResult.RuleType == RuleType.FlatRate)
                    readOnlyIndicator.SetBackgroundResource(Resource.Drawable.orange_background_radius_3);
                else
                    readOnlyIndicator.SetBackgroundResource(Resource.Drawable.orange_background_radius_4);
                ShowHideViewIndicator(readOnlyIndicator, extended, true);
                break;
            case RulesResultState.Unchecked:
                readOnlyIndicator.SetBackgroundColor(Color.White);
                ShowHideViewIndicator(readOnlyIndicator, extended, false);
                break;
            default:
                break;
        }
    }

    protected void SortAndInsertFieldAtPositionIfNeeded(List<FieldsPositionsType> cellPositions, int defaultIndexPosition, int defaultPosition, InvoiceFieldEnum field)
    {
        var fieldPosition = ViewModel.Current.GetFieldPositionWithName(cellPositions, field);
        // The field moves only when a configured position exists and differs from its default.
        // Example: default 3 and configured 5 take the view tagged "3" out of the context and
        // reinsert it at position 5.
        if (fieldPosition != null && defaultPosition != fieldPosition)
        {
            // On récupère le layout à position par défaut
            var mandatoryIndicator = context.UIContext.MainLayout.FindViewWithTagRecursively((defaultPosition).ToString())?.FirstOrDefault();

            // On supprime le layout à sa position par défaut puis on change la position
            context.RemoveViewByTag(mandatoryIndicator);
            mandatoryIndicator.InserFieldAtPosition((int)fieldPosition, defaultPosition, defaultIndexPosition, context);
        }
    }
    #endregion
}
