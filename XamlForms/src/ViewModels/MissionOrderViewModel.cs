/*
 * Drives the mission order form. It loads an order, either from the locally synced list in
 * employee context or from the server otherwise, and copies its fields into bindable entry
 * properties. From the order and the context it derives the read-only, save, submit, approve and
 * reject flags. The project picker, the addresses and the custom fields are shared through
 * ViewModel members and the CustomFieldHolder. Save, submit, approve and reject first run
 * CheckNetworkAndValidateInput, which captures the custom field values that validation and
 * MissionOrderToInvoice later read, and only then send the order through UpdateMissionOrderState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using XamlForms.Models;
using XamlForms.Pages;
using XamlForms.Selector;
using XamlForms.Utils.Helpers;

namespace XamlForms.ViewModels
{
    /// <summary>
    /// The notifying setters below call BindableModel's RaisePropertyChanged on every assignment
    /// without comparing old and new values, so assigning an unchanged value still refreshes
    /// bindings.
    /// </summary>
    public class MissionOrderViewModel : BindableModel
    {
        private readonly Action<Action> dispatch = action => MainThread.BeginInvokeOnMainThread(action);

        private BindableMissionOrder _missionOrder;
        private string _destinationEntry;
        private string _departureEntry;
        private DateTime? _startDateEntry;
        private DateTime? _endDateEntry;
        private bool _isBookingVisible;
        private bool _isBookingEnabled;
        private bool _isReadOnly;
        private bool _isProjectReadOnly;
        private bool _isEmployeeContext;
        private bool _canSubmit;
        private bool _canApprove;
        private bool _canSave;
        private bool _canReject;
        private int _attachedFileCount;
        private List<Project> _projects;
        private bool _isProjectFieldVisible;
        private string _projectSelectorPlaceholder;
        private Color _projectSelectorTextColor;
        private int _bookingsCount;
        /// <summary>
        /// Custom field values used to narrow the project list. Loading fills them from the order
        /// itself or, when that yields nothing, from the active values flagged for mission order
        /// projects. They are reused when the start date changes and when the project selector
        /// opens.
        /// </summary>
        private List<CustomFieldValue> missionOrderCustomFieldValues { get; set; }
        /// <summary>
        /// Custom field values captured by CheckNetworkAndValidateInput. ValidateInput checks them
        /// and MissionOrderToInvoice writes them into the invoice, so both read whatever the latest
        /// check captured.
        /// </summary>
        private Dictionary<Guid, string> customFieldsValuesTosaveDic;
        private bool _isAttachedFileVisible;
        private bool _isSeparatorVisible;

        /// <summary>
        /// Creates no commands and starts no loading, so every command property stays null when
        /// this constructor is used.
        /// </summary>
        public MissionOrderViewModel()
        {
        }

        /// <summary>
        /// A null missionOrderId means a new order. When isEmployeeContext is false, the order is
        /// fetched from the server and approve and reject are offered.
        /// </summary>
        public MissionOrderViewModel(
            Guid? missionOrderId,
            bool isEmployeeContext = true,
            MissionOrderPage missionOrderPage = null)
        {
            // These three values are assigned before the load is queued, because LoadMissionOrder
            // reads IsEmployeeContext and MissionOrderId to choose its path.
            IsEmployeeContext = isEmployeeContext;
            MissionOrderId = missionOrderId;
            MissionOrderPage = missionOrderPage;

            ReturnHomeButtonCommand = new Command(async () => await ReturnHomeButton());
            OnApproveCommand = new Command(async () => await OnApprove());
            OnSaveCommand = new Command(async () => await OnSave());
            OnSubmitCommand = new Command(async () => await OnSubmit());
            OnRejectCommand = new Command(async () => await OnReject());
            NavigateToBookingsListPageCommand = new Command(NavigateToBookingsListPage);
            NavigateToAttachedFilePageCommand = new Command(NavigateToAttachedFilePage);
            ShowProjectSelectorPageCommand = new Command(ShowProjectSelectorPage);
            // The project list is filtered by StartDateEntry, so a new start date rebuilds it. The
            // rebuild is limited to the current selection when the holder has one; otherwise it
            // uses the full list.
            OnStartDateSelectedCommand = new Command(() =>
            {
                PopulateProjectsList(
                    ViewModel.Current,
                    missionOrderCustomFieldValues,
                    CustomFieldHolder?.SelectedProject != null
                        ? ((ViewModel.SelectedProjectFromXamlForms) as IWithId)?.Id
                        : null);
                // Custom field values are reloaded for the new start date, or for the current time
                // when no start date is set.
                CustomFieldHolder?.ReloadCustomFieldsValues?.Invoke(StartDateEntry.HasValue ? StartDateEntry.Value : DateTime.Now);
            });

            // The returned task is not awaited, so the constructor returns before the order is
            // loaded and bound properties start at their defaults. Failures inside
            // LoadMissionOrder are caught there and shown as a toast.
            Device.InvokeOnMainThreadAsync(() => LoadMissionOrder(ViewModel.Current, missionOrderPage));

            ShouldRemoveSpinnerCommand = new Command(ShouldRemoveSpinner);

            // The labels are plain auto-properties that raise no change notification, so they are
            // filled here, before the page binds to them.
            SetLabelsAndPlaceHolders();
        }

        /// <summary>
        /// On iOS, outside the UT context and with a page given, loading ends by invoking this
        /// without a null check, so it needs to be assigned before loading reaches that step.
        /// </summary>
        public Action<MissionOrderPage> RefreshActionButtons { get; set; }

        public bool IsEmployeeContext
        {
            get
            {
                return _isEmployeeContext;
            }

            set
            {
                _isEmployeeContext = value;
                RaisePropertyChanged(nameof(IsEmployeeContext));
            }
        }

        public bool CanSubmit
        {
            get
            {
                return _canSubmit;
            }

            set
            {
                _canSubmit = value;
                RaisePropertyChanged(nameof(CanSubmit));
            }
        }

        public bool CanApprove
        {
            get
            {
                return _canApprove;
            }

            set
            {
                _canApprove = value;
                RaisePropertyChanged(nameof(CanApprove));
            }
        }

        public bool CanSave
        {
            get
            {
                return _canSave;
            }

            set
            {
                _canSave = value;
                RaisePropertyChanged(nameof(CanSave));
            }
        }

        public bool CanReject
        {
            get
            {
                return _canReject;
            }

            set
            {
                _canReject = value;
                RaisePropertyChanged(nameof(CanReject));
            }
        }

        public int AttachedFileCount
        {
            get
            {
                return _attachedFileCount;
            }

            set
            {
                _attachedFileCount = value;
                RaisePropertyChanged(nameof(AttachedFileCount));
            }
        }

        /// <summary>
        /// The label and style properties here are plain auto-properties set once by
        /// SetLabelsAndPlaceHolders.
        /// </summary>
        public string MissionOrderHeaderTitle { get; set; }

        public Color LabelColor { get; set; }

        public int SeparatorHeightRequest { get; set; }

        public string TitleLabel { get; set; }

        public string TitleReadOnly { get; set; }

        public string CompanyPolicy { get; set; }

        public bool IsCompanyPolicyActive { get; set; }

        public string ProjectLabel { get; set; }

        public string EmployeeLabel { get; set; }

        /// <summary>
        /// Set during loading to true only when the order's mission is read-only and the context is
        /// the employee one, so the other context never gets a read-only form here.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {
                _isReadOnly = value;
                RaisePropertyChanged(nameof(IsReadOnly));
            }
        }

        /// <summary>
        /// Unlike IsReadOnly, this is true in any non-employee context as well as for a read-only
        /// mission.
        /// </summary>
        public bool IsProjectReadOnly
        {
            get
            {
                return _isProjectReadOnly;
            }

            set
            {
                _isProjectReadOnly = value;
                RaisePropertyChanged(nameof(IsProjectReadOnly));
            }
        }

        public string StartDateLabel { get; set; }

        /// <summary>
        /// Besides being shown, the start date filters projects, picks the default project and
        /// becomes the invoice date at noon in MissionOrderToInvoice.
        /// </summary>
        public DateTime? StartDateEntry
        {
            get
            {
                return _startDateEntry;
            }

            set
            {
                _startDateEntry = value;
                RaisePropertyChanged(nameof(StartDateEntry));
            }
        }

        public string EndDateLabel { get; set; }

        public DateTime? EndDateEntry
        {
            get
            {
                return _endDateEntry;
            }

            set
            {
                _endDateEntry = value;
                RaisePropertyChanged(nameof(EndDateEntry));
            }
        }

        public string DestinationLabel { get; set; }

        public string DepartureLabel { get; set; }

        public string DescriptionLabel { get; set; }

        public string ApproveLabel { get; set; }

        public string DestinationEntry
        {
            get
            {
                return _destinationEntry;
            }

            set
            {
                _destinationEntry = value;
                RaisePropertyChanged(nameof(DestinationEntry));
            }
        }

        public string DepartureEntry
        {
            get
            {
                return _departureEntry;
            }

            set
            {
                _departureEntry = value;
                RaisePropertyChanged(nameof(DepartureEntry));
            }
        }

        public bool IsBookingVisible
        {
            get
            {
                return _isBookingVisible;
            }

            set
            {
                _isBookingVisible = value;
                RaisePropertyChanged(nameof(IsBookingVisible));
            }
        }

        public bool IsBookingEnabled
        {
            get
            {
                return _isBookingEnabled;
            }

            set
            {
                _isBookingEnabled = value;
                RaisePropertyChanged(nameof(IsBookingEnabled));
            }
        }

        public bool IsAttachedFileVisible
        {
            get
            {
                return _isAttachedFileVisible;
            }

            set
            {
                _isAttachedFileVisible = value;
                RaisePropertyChanged(nameof(IsAttachedFileVisible));
            }
        }

        public int BookingsCount
        {
            get
            {
                return _bookingsCount;
            }

            set
            {
                _bookingsCount = value;
                RaisePropertyChanged(nameof(BookingsCount));
            }
        }

        /// <summary>
        /// Replaced each time PopulateMissionOrderProjectsList runs, which also copies it into
        /// viewModel.MissionOrderProjects.
        /// </summary>
        public List<Project> Projects
        {
            get
            {
                return _projects;
            }
            set
            {
                _projects = value;
                RaisePropertyChanged(nameof(Projects));
            }
        }

        public bool IsProjectFieldVisible
        {
            get
            {
                return _isProjectFieldVisible;
            }
            set
            {
                _isProjectFieldVisible = value;
                RaisePropertyChanged(nameof(IsProjectFieldVisible));
            }
        }

        public string ProjectSelectorPlaceholder
        {
            get
            {
                return _projectSelectorPlaceholder;
            }
            set
            {
                _projectSelectorPlaceholder = value;
                RaisePropertyChanged(nameof(ProjectSelectorPlaceholder));
            }
        }

        public Color ProjectSelectorTextColor
        {
            get
            {
                return _projectSelectorTextColor;
            }
            set
            {
                _projectSelectorTextColor = value;
                RaisePropertyChanged(nameof(ProjectSelectorTextColor));
            }
        }

        public bool IsSeparatorVisible
        {
            get
            {
                return _isSeparatorVisible;
            }

            set
            {
                _isSeparatorVisible = value;
                RaisePropertyChanged(nameof(IsSeparatorVisible));
            }
        }

        public ICommand ShowProjectSelectorPageCommand { get; private set; }

        /// <summary>
        /// Assigned from outside. When it is null, loading skips the custom field setup and the
        /// other holder calls are bypassed through null-conditional access.
        /// </summary>
        public CustomFieldsHolder CustomFieldHolder { get; set; }

        public ICommand ReturnHomeButtonCommand { get; private set; }
        public ICommand OnApproveCommand { get; private set; }
        public ICommand OnSaveCommand { get; private set; }
        public ICommand OnRejectCommand { get; private set; }
        public ICommand OnSubmitCommand { get; private set; }
        public ICommand NavigateToBookingsListPageCommand { get; private set; }
        public ICommand NavigateToGoogleAutoCompleteCommand { get; private set; }
        public ICommand NavigateToAttachedFilePageCommand { get; private set; }
        public ICommand OnStartDateSelectedCommand { get; private set; }
        public ICommand ShouldRemoveSpinnerCommand { get; private set; }

        public BindableMissionOrder MissionOrder
        {
            get
            {
                return _missionOrder;
            }

            set
            {
                _missionOrder = value;
                RaisePropertyChanged(nameof(MissionOrder));
            }
        }

        /// <summary>
        /// Null marks a new order. Loading, save flags, bookings, attached files and default
        /// project selection all branch on whether it has a value.
        /// </summary>
        public Guid? MissionOrderId { get; set; }

        /// <summary>
        /// Set during loading. Hidden hides the attached files row, and Mandatory makes a count of
        /// zero a validation error.
        /// </summary>
        private FieldStateEnum AttachedFilesFieldState { get; set; }

        /// <summary>
        /// Used on Android for its hash code, which is passed to the project selector and forms the
        /// MessagingCenter message name when leaving the page.
        /// </summary>
        private MissionOrderPage MissionOrderPage { get; set; }

        public void SetLabelsAndPlaceHolders()
        {
            MissionOrderHeaderTitle = ViewModel.Current.Localization.GetLocalizedString("missionOrder.title");

            TitleLabel = ViewModel.Current.Localization.GetLocalizedString("GenExport.MissionOrder.Name");

            StartDateLabel = ViewModel.Current.Localization.GetLocalizedString("GenExport.MissionOrder.StartDate");

            EndDateLabel = ViewModel.Current.Localization.GetLocalizedString("GenExport.MissionOrder.EndDate");

            DestinationLabel = ViewModel.Current.Localization.GetLocalizedString("GenExport.MissionOrder.Destination");

            DepartureLabel = ViewModel.Current.Localization.GetLocalizedString("generic.field.departure");

            DescriptionLabel = ViewModel.Current.Localization.GetLocalizedString("mission.form.description");

            TitleReadOnly = ViewModel.Current.Localization.GetLocalizedString("missionOrder.title.readOnly");

            ProjectLabel = ViewModel.Current.Localization.GetLocalizedString("invoice.form.project");

            // Android uses a fixed color; other platforms take the color from the company theme.
            LabelColor = Device.RuntimePlatform == Device.Android ? Color.FromHex("#212121") : Color.FromHex(CompanyThemeHelpers.TitleIOS);

            // The separator is 2 units tall on Android and 1 on the other platforms.
            SeparatorHeightRequest = Device.RuntimePlatform == Device.Android ? 2 : 1;

            ApproveLabel = ViewModel.Current.Localization.GetLocalizedString("company.mission.approveButtonTitle");
            EmployeeLabel = ViewModel.Current.Localization.GetLocalizedString("GenExport.DefaultKeys.OwnerFullName");

            SetCompanyPolicy();
        }

        /// <summary>
        /// The policy text follows the user's language, French or English. When no configuration
        /// exists, the policy is turned off and its text is blank.
        /// </summary>
        public void SetCompanyPolicy()
        {
            MissionOrderCompanyPolicyConfig missionOrderCompanyPolicy = ViewModel.Current.GetMissionOrderCompanyPolicy();

            if (missionOrderCompanyPolicy != null)
            {
                IsCompanyPolicyActive = missionOrderCompanyPolicy.IsActive;
                CompanyPolicy = ViewModel.Current.IsUserLanguageFrench()
                    ? missionOrderCompanyPolicy.CompanyPolicyFR
                    : missionOrderCompanyPolicy.CompanyPolicyEN;
            }
            else
            {
                IsCompanyPolicyActive = false;
                CompanyPolicy = string.Empty;
            }
        }

        /// <summary>
        /// Fills every entry and flag from the loaded order, in order: fetch the order, restore its
        /// details, derive the flags, load bookings, set up custom fields and projects, then apply
        /// attached file settings. Any exception along the way ends loading with a generic toast,
        /// and properties assigned before the failure keep their values.
        /// </summary>
        public async Task LoadMissionOrder(IViewModel viewModel, MissionOrderPage missionOrderPage = null)
        {
            // No loading dialog is shown in the UT context. Otherwise the using block disposes the
            // dialog when loading ends, including after an exception.
            using (IProgressDialog progressDialog = ViewModel.IsUtContext() ? null : UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                try
                {
                    if (IsEmployeeContext)
                    {
                        // In employee context a sync runs before the local list is read, so an
                        // existing order is looked up among freshly synced data. A new order
                        // starts from an empty BindableMissionOrder.
                        await CommonView.Sync(viewModel);
                        viewModel.LoadExtendedMissionOrders();
                        MissionOrder = MissionOrderId.HasValue
                            ? GetMissionOrderToDisplay(viewModel)
                            : new BindableMissionOrder();
                    }
                    else
                    {
                        // This path reads MissionOrderId.Value, so it needs an existing order.
                        // With a null id it throws, the catch handles it and a toast is shown.
                        await GetMissionOrderToDisplayFromServer(viewModel);
                    }

                    // The order's extra details are stored as JSON in CategoryExtraDataStr. This
                    // is the same data MissionOrderToInvoice writes through SetCategoryExtraData.
                    MissionOrderDetails missionOrderDetails = MissionOrderId.HasValue
                        ? JsonConvert.DeserializeObject<MissionOrderDetails>(
                            MissionOrder.ExtendedMissionOrder?.CategoryExtraDataStr)
                        : null;

                    // A new order clears both shared address selections, and an existing one
                    // restores the Google Maps data saved with it, so addresses from another order
                    // are not carried over.
                    ViewModel.SelectedAddress = MissionOrderId.HasValue
                        ? missionOrderDetails?.DestinationGoogleMaps
                        : null;

                    ViewModel.SelectedDepartureAddress = MissionOrderId.HasValue
                        ? missionOrderDetails?.DepartureGoogleMaps
                        : null;

                    // For example, an employee viewing an editable existing order (mission not
                    // read-only, CanEdit true) gets IsReadOnly false, IsProjectReadOnly false,
                    // CanSave true, and approve and reject off.
                    IsReadOnly = MissionOrder?.ExtendedMissionOrder?.Mission?.IsReadOnly == true && IsEmployeeContext;
                    IsProjectReadOnly = MissionOrder?.ExtendedMissionOrder?.Mission?.IsReadOnly == true || !IsEmployeeContext;
                    DestinationEntry = MissionOrder?.ExtendedMissionOrder?.Mission?.MissionOrderDestination;
                    DepartureEntry = MissionOrder?.ExtendedMissionOrder?.Mission?.MissionOrderDeparture;

                    EndDateEntry = MissionOrder?.ExtendedMissionOrder?.Mission?.MissionOrderEndDate;

                    StartDateEntry = MissionOrder?.ExtendedMissionOrder?.GetStartDate();

                    // Submitting is always possible for a new order; an existing one depends on
                    // the mission's CanSubmit.
                    CanSubmit = MissionOrder?.ExtendedMissionOrder?.Mission?.CanSubmit == true || !MissionOrderId.HasValue;

                    CanApprove = !IsEmployeeContext;

                    CanReject = !IsEmployeeContext;

                    // Saving needs two things: the mission is not read-only (or the context is not
                    // the employee one), and the order can be edited (or is new). If Mission is
                    // null, the comparison with false is itself false, so in employee context that
                    // first condition fails.
                    CanSave = (MissionOrder?.ExtendedMissionOrder?.Mission?.IsReadOnly == false || !IsEmployeeContext) && (MissionOrder?.ExtendedMissionOrder?.CanEdit == true || !MissionOrderId.HasValue);

                    // Bookings appear only when the user has bookings, the order already exists
                    // and a network connection is available.
                    IsBookingVisible = ShouldShowBooking(viewModel);

                    if (IsBookingVisible)
                    {
                        // Only the number of bookings linked to this order is kept; the button is
                        // enabled when there is at least one.
                        ListAndPagesCountResponse<ExtendedBooking> bookings = await viewModel.GetBookingsList(new BookingFilters(null, null, null, null, null, null, null, false) { BringMissionOrderNames = false, MissionOrderId = MissionOrderId });
                        BookingsCount = bookings.List.Count;
                        IsBookingEnabled = BookingsCount != 0;
                    }

                    if (CustomFieldHolder != null)
                    {
                        // Custom fields are read-only in the non-employee context or for a
                        // read-only order. SetIsFieldChanged is replaced with a no-op, so field
                        // changes raise nothing here.
                        CustomFieldHolder.IsReadOnly = !IsEmployeeContext || IsReadOnly;
                        CustomFieldHolder.IsEmployeeContext = IsEmployeeContext;
                        CustomFieldHolder.SelectedItem = MissionOrder.ExtendedMissionOrder;
                        CustomFieldHolder.IsNewItem = !MissionOrderId.HasValue;
                        CustomFieldHolder.SetIsFieldChanged = (value) => { };
                    }

                    // An existing order takes its values from the stored item. If that gives null
                    // or an empty list, the fallback is the active values whose ProjectUseType
                    // includes Mission_Order_Project. That filter yields null when
                    // viewModel.CustomFieldsValues is null.
                    if (missionOrderCustomFieldValues == null)
                        missionOrderCustomFieldValues = new List<CustomFieldValue>();

                    if (MissionOrderId.HasValue)
                        missionOrderCustomFieldValues = CustomFieldHelpers.GetCustomFieldValuesFromSelectedItem(MissionOrder?.ExtendedMissionOrder, viewModel);

                    if (missionOrderCustomFieldValues.IsNullOrEmpty())
                        missionOrderCustomFieldValues = viewModel.CustomFieldsValues?.Where(cfv => cfv.ProjectUseType != null && cfv.ProjectUseType.Value.HasFlag(DropDownUseType.Mission_Order_Project) && cfv.IsActive).ToList();

                    // Runs after the custom field values are settled, because the project filter
                    // depends on them.
                    PopulateProjectsList(viewModel, missionOrderCustomFieldValues);

                    CustomFieldHolder?.RefreshCustomFieldValues();

                    // ExtendedMissionOrder is dereferenced without a null check, so a missing one
                    // ends loading through the catch.
                    AttachedFileCount = MissionOrder.ExtendedMissionOrder.AttachedFilesCount;

                    AttachedFilesFieldState = viewModel.GetAttachedFilesFieldStateByElementType(NoteDeFraisPortable.Model.ElementType.MissionOrder);

                    IsAttachedFileVisible = AttachedFilesFieldState != FieldStateEnum.Hidden;
                    // The separator shows when at least one of the attached files row or the
                    // bookings row is visible.
                    IsSeparatorVisible = IsAttachedFileVisible || IsBookingVisible;

                    if (!ViewModel.IsUtContext() && Device.RuntimePlatform == Device.iOS && missionOrderPage != null)
                        RefreshActionButtons(missionOrderPage);
                }
                catch (Exception)
                {
                    viewModel.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, viewModel.Localization.GetLocalizedString("exception.client.unknownError"), ToastState.Animate), this);
                }
            }
        }

        /// <summary>
        /// Fetches the order as an ExtendedInvoice and wraps it with the current context flag.
        /// </summary>
        public async Task GetMissionOrderToDisplayFromServer(IViewModel viewModel)
        {
            BaseResponse<ExtendedInvoice> missionOrderResponse = await viewModel.GetMissionOrderDetails(MissionOrderId.Value, ViewModel.VersionName);
            MissionOrder = new BindableMissionOrder(missionOrderResponse.ResultItem, viewModel, IsEmployeeContext);
        }

        /// <summary>
        /// Submitting passes OperationType.Submit and its own success and failure texts to the
        /// shared save path.
        /// </summary>
        public async Task OnSubmit()
        {
            OperationType? operationType = OperationType.Submit;
            await SaveOApproveOrSubmitMissionOrder(ViewModel.Current.Localization.GetLocalizedString("missionOrder.submit.success"), operationType,  ViewModel.Current.Localization.GetLocalizedString("missionOrder.submit.impossible"));
        }

        /// <summary>
        /// A plain save sends no operation type and no failure text. The success text depends on
        /// whether the order is new or is being edited.
        /// </summary>
        public async Task OnSave()
        {
            string successMessage = !MissionOrderId.HasValue
                ? ViewModel.Current.Localization.GetLocalizedString("missionOrder.create.notification")
                : ViewModel.Current.Localization.GetLocalizedString("missionOrder.edit.notification");
            await SaveOApproveOrSubmitMissionOrder(successMessage);
        }

        public async Task OnApprove()
        {
            OperationType? operationType = OperationType.Approve;
            await SaveOApproveOrSubmitMissionOrder(ViewModel.Current.Localization.GetLocalizedString("missionOrder.validate.success"), operationType, ViewModel.Current.Localization.GetLocalizedString("missionOrder.validate.impossible"));
        }

        /// <summary>
        /// The returned task completes once validation passes and the work is posted to the main
        /// thread, not when the save finishes. The loading dialog is disposed when
        /// DoSaveOrApproveOrSubmitMissionOrder returns.
        /// </summary>
        public async Task SaveOApproveOrSubmitMissionOrder(string successMessage, OperationType? operationType = null, string failMessage = null)
        {
            if (!await CheckNetworkAndValidateInput())
                return;
            
            Device.BeginInvokeOnMainThread(async () =>
            {
                using (var progressDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                {
                    OperationType? ot = operationType;
                    await DoSaveOrApproveOrSubmitMissionOrder(successMessage, failMessage, ot);
                }
            });
        }

        /// <summary>
        /// Rejection runs the same network and input checks as saving, custom fields included, and
        /// sends only if the user confirms. The confirm buttons reuse the localized yes and no
        /// texts from item deletion.
        /// </summary>
        public async Task OnReject()
        {
            if (!await CheckNetworkAndValidateInput())
                return;

            string message = ViewModel.Current.Localization.GetLocalizedString("missionOrder.rejectPromptMessage");

            UserDialogs.Instance.Confirm(
                new ConfirmConfig()
                    .SetTitle(string.Empty)
                    .SetCancelText(ViewModel.Current.Localization.GetLocalizedString("item.form.deleteNo"))
                    .SetOkText(ViewModel.Current.Localization.GetLocalizedString("item.form.deleteYes"))
                    .SetMessage(message)
                    .SetAction(async result =>
                    {
                        if (result)
                        {
                            // Only a success callback is passed. It clears both shared addresses
                            // and then syncs and goes back, without the project reset done by
                            // NavigateToMissionOrdersList.
                            await ViewModel.Current.UpdateMissionOrderState(MissionOrderToInvoice(ViewModel.Current), OperationType.Reject, !IsEmployeeContext, async () =>
                            {
                                ViewModel.SelectedAddress = null;
                                ViewModel.SelectedDepartureAddress = null;
                                await CommonView.SyncAndGoBack(!IsEmployeeContext);
                            });
                        }
                    }));
        }

        /// <summary>
        /// All three conditions are required; a new order never shows bookings.
        /// </summary>
        public bool ShouldShowBooking(IViewModel viewModel)
        {
            return viewModel.HasBookings() && MissionOrderId.HasValue && viewModel.Device.GetIsNetworkConnectionAvailable(viewModel.Device.ApplicationContext);
        }

        /// <summary>
        /// Each navigation first asks the holder to remove its spinner; on iOS only.
        /// </summary>
        public void NavigateToBookingsListPage()
        {
            ShouldRemoveSpinner();
            ViewModel.NavigationService.NavigateTo("BookingsListPage", MissionOrderId);
        }

        public void NavigateToGoogleAutoComplete(bool isFromDeparture)
        {
            ShouldRemoveSpinner();
            ViewModel.NavigationService.NavigateTo("MileageAutoComplete", isFromDeparture);
        }

        /// <summary>
        /// A new order opens the attached files page with no item and the flag set to true; an
        /// existing one passes its extended order and false. Both pass the Invoice type name,
        /// matching how MissionOrderToInvoice sends the order as an Invoice.
        /// </summary>
        public void NavigateToAttachedFilePage()
        {
            ShouldRemoveSpinner();
            Guid? missionOrderId = MissionOrder?.ExtendedMissionOrder?.Id;

            if (MissionOrderId == null)
                ViewModel.NavigationService.NavigateToAttachedFiles(null, true, typeof(Invoice).FullName, missionOrderId, null);
            else
                ViewModel.NavigationService.NavigateToAttachedFiles(MissionOrder.ExtendedMissionOrder, false, typeof(Invoice).FullName, missionOrderId, null);
        }

        /// <summary>
        /// Matches on the mission's Id, not the extended order's own Id. Requires MissionOrderId to
        /// have a value.
        /// </summary>
        public BindableMissionOrder GetMissionOrderToDisplay(IViewModel viewModel)
        {
            return new BindableMissionOrder(viewModel.ExtendedMissionOrders.Find(mo => mo.Mission.Id == MissionOrderId.Value), viewModel, IsEmployeeContext);
        }

        /// <summary>
        /// The selector's items are cleared and the project list is rebuilt with no project limit,
        /// so the selector gets the full filtered list even after a start date change narrowed it.
        /// </summary>
        public void ShowProjectSelectorPage()
        {
            ShouldRemoveSpinner();
            ItemSelectorViewModel.GetInstance().Items = null;
            PopulateMissionOrderProjectsList(ViewModel.Current, missionOrderCustomFieldValues, null);

            if (Device.RuntimePlatform == Device.Android)
            {
                var data = new Dictionary<string, object>();
                // On Android the selector receives the start date together with the page hash
                // code; other platforms pass only the start date.
                data.Add("MissionOrderStartDate", StartDateEntry);
                data.Add("MissionOrderPageHashCode", MissionOrderPage.GetHashCode());

                ViewModel.NavigationService.NavigateTo("ProjectSelector", data);
            }
            else
            {
                ViewModel.NavigationService.NavigateTo("ProjectSelector", StartDateEntry);
            }
        }

        /// <summary>
        /// Keeps the holder's selected project equal to the shared selection, then shows the
        /// selected project's name or a localized placeholder in a different color.
        /// </summary>
        public void SetProjectPickerLabel(IViewModel viewModel)
        {
            if (CustomFieldHolder != null && CustomFieldHolder.SelectedProject != ViewModel.SelectedProjectFromXamlForms)
            {
                CustomFieldHolder.SelectedProject = ViewModel.SelectedProjectFromXamlForms;
            }

            if (!string.IsNullOrEmpty(ViewModel.SelectedProjectFromXamlForms?.Name))
            {
                ProjectSelectorPlaceholder = ViewModel.SelectedProjectFromXamlForms?.Name;
                ProjectSelectorTextColor = Color.FromHex("#212121");
            }
            else
            {
                ProjectSelectorPlaceholder =
                    viewModel.Localization.GetLocalizedString("virtualCard.project.placeholder");
                ProjectSelectorTextColor = Color.FromHex("#727272");
            }
        }

        /// <summary>
        /// Builds the Invoice that UpdateMissionOrderState sends, from the current entries, the
        /// shared project and address selections, and the custom field values captured by the last
        /// validation.
        /// </summary>
        public Invoice MissionOrderToInvoice(IViewModel viewModel)
        {
            const int noonHour = 12;
            const double noonOffset = 2;

            Invoice invoice = new Invoice
            {
                CustomFieldsStr = MissionOrder.ExtendedMissionOrder.CustomFieldsStr
            };

            // Dates are stored at noon of the chosen day, so a start date entered at 23:30 becomes
            // that day at 12:00. A missing start date passes null.
            invoice.SetDateInvoice(StartDateEntry?.Date.AddHours(noonHour));
            // When SetDateInvoice leaves the offset null, it falls back to 2.
            invoice.DateUtcOffset = invoice.DateUtcOffset ?? noonOffset;
            invoice.Description = MissionOrder.ExtendedMissionOrder.Description;
            invoice.Id = MissionOrder.ExtendedMissionOrder.Id;
            invoice.Mission_Id = MissionOrder.ExtendedMissionOrder.Mission_Id;
            invoice.Name = MissionOrder.ExtendedMissionOrder.Name;
            // The project comes from the shared selection made through the picker or by loading;
            // with no selection it is null.
            invoice.Project_Id = (ViewModel.SelectedProjectFromXamlForms as IWithId)?.Id;
            invoice.Source = viewModel.GetInvoiceSource();
            // customFieldsValuesTosaveDic is only refreshed by CheckNetworkAndValidateInput, which
            // every send path runs before building this invoice.
            invoice.SetCustomFields(customFieldsValuesTosaveDic);

            // The end date also becomes noon of its day. When it is missing, the current UTC time
            // is used instead; validation rejects a missing end date before any send path reaches
            // here.
            DateTime endDate = EndDateEntry != null ? EndDateEntry.Value.Date.AddHours(noonHour) : DateTime.UtcNow;
            GoogleMapsData destinationGoogleMaps = ViewModel.SelectedAddress;
            GoogleMapsData departureGoogleMaps = ViewModel.SelectedDepartureAddress;

            // Both the Google Maps selections and the typed destination and departure texts go
            // into the details, which LoadMissionOrder reads back from CategoryExtraDataStr.
            MissionOrderDetails missionOrderData = new MissionOrderDetails(
                endDate,
                destinationGoogleMaps,
                DestinationEntry,
                departureGoogleMaps,
                DepartureEntry);

            invoice.SetCategoryExtraData<MissionOrderDetails>(missionOrderData);
            // The shared addresses are cleared only after a successful send, so the next order
            // does not inherit them while a retry after a failure still has them.

            return invoice;
        }

        /// <summary>
        /// In employee context the project field shows only when the filtered list is not empty.
        /// Otherwise it shows the order's own project, but hides the field when one of the order's
        /// custom field values belongs to that project. Both paths end by updating the picker
        /// label.
        /// </summary>
        public void PopulateProjectsList(IViewModel viewModel, List<CustomFieldValue> selectedCustomFieldValues = null, Guid? limitToProjectId = null)
        {
            if (IsEmployeeContext)
            {
                PopulateMissionOrderProjectsList(viewModel, selectedCustomFieldValues, limitToProjectId);
                if (viewModel.MissionOrderProjects.IsNullOrEmpty() == false)
                {
                    //Set Selected Project from list of Projects, for update read cases
                    IsProjectFieldVisible = true;

                    // An existing shared selection wins over the order's stored project, so a
                    // choice made in the selector survives reloads such as a start date change.
                    ViewModel.SelectedProjectFromXamlForms = ViewModel.SelectedProjectFromXamlForms ?? Projects.FirstOrDefault(p => p.Id == MissionOrder?.ExtendedMissionOrder?.Project_Id);

                    // Only new orders get a default: first the general default project for the
                    // start date, then the mission order specific one if the first is null.
                    if (ViewModel.SelectedProjectFromXamlForms == null && !MissionOrderId.HasValue)
                        ViewModel.SelectedProjectFromXamlForms = viewModel.GetDefaultProject(isMileage: false, isPerdiem: false, projectUseType: null, customFieldContext: CustomFieldContext.NewItem, invoiceDates: StartDateEntry) 
                                                                 ?? viewModel.GetDefaultProject(isMileage: false, isPerdiem: false, projectUseType: DropDownUseType.Mission_Order_Project, customFieldContext: CustomFieldContext.NewItem, invoiceDates: StartDateEntry);
                }
                else
                {
                    IsProjectFieldVisible = false;
                }
            }
            else
            {
                if (MissionOrder?.ExtendedMissionOrder?.Project_Id != null)
                {

                    // GetProject resolves the order's stored project id into the shared selection.
                    ViewModel.SelectedProjectFromXamlForms = viewModel.GetProject(MissionOrder.ExtendedMissionOrder.Project_Id.Value);
                    IsProjectFieldVisible = true;
                    // Stored custom field values are id strings; strings that do not parse as a
                    // Guid are skipped.
                    MissionOrder.ExtendedMissionOrder?.GetCustomFields()?.Values?.ToList()?.ForEach(cfvId =>
                    {
                        if (Guid.TryParse(cfvId, out Guid parsedCdvId))
                        {
                            var cfv = viewModel.CustomFieldsValues?.Where(value => value != null && value.Id == parsedCdvId).FirstOrDefault();
                            if (cfv != null && ViewModel.SelectedProjectFromXamlForms?.Id == cfv?.Project_Id)
                            {
                                IsProjectFieldVisible = false;
                            }
                        }
                    });
                }
                else
                {
                    IsProjectFieldVisible = false;
                }
            }

            SetProjectPickerLabel(viewModel);
        }

        /// <summary>
        /// Filters projects by the selected custom field values, an optional single project, the
        /// new-item context, the mission order use type and the start date. It publishes the result
        /// as MissionOrderProjects, which ValidateInput reads to decide whether a project is
        /// required.
        /// </summary>
        private void PopulateMissionOrderProjectsList(IViewModel viewModel, List<CustomFieldValue> selectedCustomFieldValues, Guid? limitToProjectId)
        {
            Projects = viewModel.GetFilteredProjects(null, selectedCustomFieldValues, limitToProjectId, CustomFieldContext.NewItem, CustomFieldUseTypeEnum.Mission_Order_Project, StartDateEntry);
            viewModel.MissionOrderProjects = Projects.Cast<IWithId>().ToList();
        }

        /// <summary>
        /// On success it clears the shared addresses, shows the success text and returns to the
        /// list. On failure it shows the server's message and details on two lines under
        /// failMessage, which is null for a plain save.
        /// </summary>
        private async Task DoSaveOrApproveOrSubmitMissionOrder(string successMessage, string failMessage, OperationType? operationType = null)
        {
            await ViewModel.Current.UpdateMissionOrderState(MissionOrderToInvoice(ViewModel.Current), operationType, !IsEmployeeContext, async () =>
            {
                ViewModel.SelectedAddress = null;
                ViewModel.SelectedDepartureAddress = null;
                await UserDialogs.Instance.AlertAsync(null, successMessage, ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"));
                await NavigateToMissionOrdersList();
            },
            async (userMessage, details) =>
            {
                await UserDialogs.Instance.AlertAsync($"{userMessage}{Environment.NewLine}{details}", failMessage, ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"));
            });
        }

        /// <summary>
        /// Leaves without saving. It clears the shared addresses and attached file count so the
        /// next order does not inherit them.
        /// </summary>
        private async Task ReturnHomeButton()
        {
            ViewModel.SelectedAddress = null;
            ViewModel.SelectedDepartureAddress = null;
            ViewModel.InvoiceAttachedFilesCount = null;

            await NavigateToMissionOrdersList();
        }

        /// <summary>
        /// Messages for all missing mandatory fields are joined with line breaks. Because message
        /// starts as null, the first one has no leading break; a missing name and a missing end
        /// date give the label text, a line break, then the end date text. Custom fields are
        /// checked only when no basic field failed, and a non-null custom field result is returned
        /// as is.
        /// </summary>
        private ValidationResult ValidateInput()
        {
            //Mandatory fields

            string message = null;

            if (string.IsNullOrEmpty(MissionOrder?.ExtendedMissionOrder?.Name))
            {
                message = ViewModel.Current.Localization.GetLocalizedString("missionOrder.validation.label");
            }

            if (string.IsNullOrEmpty(DestinationEntry))
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("missionOrder.validation.destination");
            }

            if (string.IsNullOrEmpty(DepartureEntry) && IsDepartureMandatory())
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("missionOrder.validation.departure");
            }

            // A project is required only when the shared project list has at least one entry.
            if (ViewModel.Current.MissionOrderProjects?.Count > 0 && ViewModel.SelectedProjectFromXamlForms == null)
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("project.validation");
            }

            if (AttachedFilesFieldState == FieldStateEnum.Mandatory && AttachedFileCount == 0)
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("missionOrder.attachedFiles.empty");
            }

            if (!StartDateEntry.HasValue)
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("missionOrder.startDate.empty");
            }

            if (!EndDateEntry.HasValue)
            {
                message += (message != null ? "\n" : string.Empty) + ViewModel.Current.Localization.GetLocalizedString("missionOrder.endDate.empty");
            }

            if (message != null)
            {
                return new ValidationResult(ValidationResultState.Error, message, false);
            }

            if (customFieldsValuesTosaveDic != null)
            {
                var customFieldValidationResult = ViewModel.Current.CustomFieldFieldValidation(customFieldsValue: customFieldsValuesTosaveDic);

                if (customFieldValidationResult != null)
                {
                    return customFieldValidationResult;
                }
            }

            return new ValidationResult(ValidationResultState.Success, string.Empty, true);
        }

        /// <summary>
        /// The network is checked first, so with no connection the user gets an alert and no custom
        /// field values are captured.
        /// </summary>
        private async Task<bool> CheckNetworkAndValidateInput()
        {
            if (!ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                await UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("login.error.network"), ViewModel.Current.Localization.GetLocalizedString("error"), ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"));
                return false;
            }

            // The employee context reads the values being edited in the holder; the other context
            // reuses the values stored on the loaded order.
            customFieldsValuesTosaveDic = IsEmployeeContext ? CustomFieldHolder?.GetCustomFieldsToSave() : MissionOrder?.ExtendedMissionOrder?.GetCustomFields();
            ValidationResult validationResult = ValidateInput();
            if (!validationResult.IsSuccess)
            {
                await UserDialogs.Instance.AlertAsync(validationResult.Message, null, ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the shared project list and selection, then leaves the page in a way that depends
        /// on context and platform.
        /// </summary>
        private async Task NavigateToMissionOrdersList()
        {
            ViewModel.Current.MissionOrderProjects = null;
            ViewModel.SelectedProjectFromXamlForms = null;
            if (IsEmployeeContext)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The unsubscribe key appends this page's hash code, matching the per-page
                    // message name, so MissionOrderPage must be set on Android.
                    MessagingCenter.Unsubscribe<object, string>(MissionOrderPage, "OnAppearingTriggerForMissionOrderPage" + MissionOrderPage.GetHashCode());
                    ViewModel.NavigationService.NavigateTo("MissionOrdersListPage", null);
                }
                else
                {
                    ViewModel.NavigationService.GoBack();
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The company mission page receives 2 when the company has virtual cards and
                    // the user may access invoices, and 1 otherwise.
                    if (ViewModel.Current.CompanyHasVirtualCards() && ViewModel.Current.CanAccessPage(Bratera.Service.Common.ModelExtensions.UserRightsEnum.Invoice))
                        ViewModel.NavigationService.NavigateTo("CompanyMissionPage", 2);
                    else
                        ViewModel.NavigationService.NavigateTo("CompanyMissionPage", 1);
                }
                else
                {
                    await CommonView.SyncAndGoBack(!IsEmployeeContext);
                }
            }
        }

        /// <summary>
        /// Only iOS removes the holder's spinner, and only when the holder and its callback are
        /// set.
        /// </summary>
        private void ShouldRemoveSpinner()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                CustomFieldHolder?.ShouldRemoveSpinner?.Invoke();
            }
        }

        /// <summary>
        /// Departure is required only when the shared departure field state is Mandatory.
        /// </summary>
        private bool IsDepartureMandatory()
        {
            return ViewModel.Current.GetDepartureFieldState() == FieldStateEnum.Mandatory;
        }
    }
}
