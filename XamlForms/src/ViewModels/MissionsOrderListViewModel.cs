/*
 * Drives the mission-order list screen in one of two modes chosen at construction. Employee mode
 * syncs, then shows local mission orders narrowed by a state filter; manager mode shows the orders
 * to validate, fetched through Current. The constructor sets labels and header flags, builds the
 * commands and the filter choices, then queues FillMissionsOrderList on the main thread. Loading,
 * refreshing and employee filter changes all rebuild ExtendedMissionOrders and then call
 * InitEmptyListOrEmptyFilterText, which sets the empty-list message, the add button and filter
 * visibility. Delete reloads through RefreshData, and validate/submit/close hands RefreshData to
 * Current as a callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Essentials;
using Xamarin.Forms;
using XamlForms.Models;
using static NoteDeFraisPortable.Model.ViewModel;

namespace XamlForms.ViewModels
{
    public class MissionsOrderListViewModel : BindableModel
    {
        private bool isRefreshing;
        private bool isFilterVisible;
        private bool isMissionOrderAddButtonVisible;
        private string missionOrderAddButtonText;

        private ObservableCollection<BindableMissionOrder> extendedMissionOrders;
        private BindableMissionOrder selectedMissionOrder;
        private BindableMissionOrder currentMissionOrder;

        private string emptyListMessage;

        /// <summary>
        /// Opaque platform object passed unchanged to Current.ValidateOrSubmitOrClose; it is null
        /// when the constructor is given none.
        /// </summary>
        private readonly object activity;

        /// <summary>
        /// Posts an action to the main thread without waiting for it. It is passed to Current's
        /// confirmation, delete and validate calls as their way to run work on the main thread.
        /// </summary>
        readonly Action<Action> dispatch = action => MainThread.BeginInvokeOnMainThread(action);

        #region Public Properties
        /// <summary>
        /// Filter choices, each pairing a MissionStateFilter with its localized label.
        /// InitMissionOrdersFilter replaces the whole collection, and the private setter raises no
        /// change notification.
        /// </summary>
        public ObservableCollection<KeyValuePair<MissionStateFilter, string>> ListMissionOrderStateFilter { get; private set; } = new ObservableCollection<KeyValuePair<MissionStateFilter, string>>();
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance with no commands, labels, filter list or data load; only the other
        /// constructor sets these up.
        /// </summary>
        public MissionsOrderListViewModel() { }
        /// <summary>
        /// isEmployeeContext fixes employee or manager mode for the instance's lifetime, since the
        /// private setter is written only here.
        /// </summary>
        public MissionsOrderListViewModel(bool isEmployeeContext, object activity = null)
        {
            this.IsEmployeeContext = isEmployeeContext;
            this.activity = activity;

            IsFilterVisible = true;
            IsMissionOrderAddButtonVisible = false;
            // Must follow the IsEmployeeContext assignment, because SetHeader reads it to choose
            // the header flags and the title.
            SetLabelsAndPlaceHolders();
            OnMissionOrderButtonAddClick = new Command(NavigateToAddMissionOrderPage);
            SelectMissionOrderCommand = new Command(SelectMissionOrder);
            ReturnHomeButtonCommand = new Command(ReturnHomeButton);
            // The async lambda runs as fire-and-forget: Execute returns as soon as the first await
            // yields.
            ValidateOrSubmitOrCloseCommand = new Command<BindableMissionOrder>(async bindableMissionOrder => await ValidateOrSubmitOrCloseMissionOrder(bindableMissionOrder));
            DeleteCommand = new Command<BindableMissionOrder>(DeleteMissionOrder);
            ExportCommand = new Command<BindableMissionOrder>(ExportMissionOrder);

            InitMissionOrdersFilter();
            this.SelectMissionOrderStateFilterCommand = new Command<KeyValuePair<MissionStateFilter, string>>(mf => this.SelectMissionOrderStateFilter(mf));
            this.RefreshDataCommand = new Command(async () => await this.RefreshData());

            // Not awaited, so the first load runs later on the main thread. The constructor
            // returns before ExtendedMissionOrders is set, and the collection stays null until
            // then.
            Device.InvokeOnMainThreadAsync(FillMissionsOrderList);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// These header properties and IdShort raise no PropertyChanged, so they are set only from
        /// the constructor through SetLabelsAndPlaceHolders.
        /// </summary>
        public bool IsHeaderVisible { get; set; }
        public bool IsManagerHeaderVisible { get; set; }
        public string IdShort { get; set; }
        public string MissionOrdersListHeaderTitle { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                RaisePropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Replacing the collection raises a change for the whole list. DoFilterMissionOrder and
        /// the manager reload instead edit the existing instance in place.
        /// </summary>
        public ObservableCollection<BindableMissionOrder> ExtendedMissionOrders
        {
            get => extendedMissionOrders;
            set
            {
                extendedMissionOrders = value;
                RaisePropertyChanged("ExtendedMissionOrders");
            }
        }

        public BindableMissionOrder CurrentMissionOrder
        {
            get => currentMissionOrder;
            set
            {
                currentMissionOrder = value;
                RaisePropertyChanged("CurrentMissionOrder");
            }
        }

        public BindableMissionOrder SelectedMissionOrder
        {
            get => selectedMissionOrder;
            set
            {
                selectedMissionOrder = value;
                RaisePropertyChanged("SelectedMissionOrder");
            }
        }

        public string EmptyListMessage
        {
            get => emptyListMessage;
            set
            {
                emptyListMessage = value;
                RaisePropertyChanged("EmptyListMessage");
            }
        }

        public bool IsFilterVisible
        {
            get => isFilterVisible;
            set
            {
                isFilterVisible = value;
                RaisePropertyChanged("IsFilterVisible");
            }
        }
        public bool IsMissionOrderAddButtonVisible
        {
            get => isMissionOrderAddButtonVisible;
            set
            {
                isMissionOrderAddButtonVisible = value;
                RaisePropertyChanged("IsMissionOrderAddButtonVisible");
            }
        }
        public string MissionOrderAddButtonText
        {
            get => missionOrderAddButtonText;
            set
            {
                missionOrderAddButtonText = value;
                RaisePropertyChanged("MissionOrderAddButtonText");
            }
        }
        #endregion

        #region Command Definitions
        public ICommand OnMissionOrderButtonAddClick { get; private set; }
        public ICommand SelectMissionOrderCommand { get; private set; }
        public ICommand ReturnHomeButtonCommand { get; private set; }
        public ICommand ValidateOrSubmitOrCloseCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand ExportCommand { get; private set; }
        public ICommand SelectMissionOrderStateFilterCommand { get; private set; }
        public ICommand RefreshDataCommand { get; private set; }
        #endregion Command Definitions

        /// <summary>
        /// Contexte de l'objet Mission
        /// </summary>
        private bool IsEmployeeContext { get; set; }

        /// <summary>
        /// Initialisation des labels et placeholders
        /// </summary>
        public void SetLabelsAndPlaceHolders()
        {
            IdShort = Current.Localization.GetLocalizedString("missionOrders.menu.idShort");
            SetHeader(Device.RuntimePlatform);
        }

        /// <summary>
        /// Loads the list for the current mode under a modal loading dialog, which closes when the
        /// using block ends, even on error. Employee mode awaits CommonView.Sync before reading
        /// local orders filtered by SelectedMissionOrderFilter; manager mode fetches orders
        /// awaiting validation. Any exception inside the try is reported and shown as a generic
        /// toast, and the empty-list state is left as it was.
        /// </summary>
        public async Task FillMissionsOrderList()
        {
            using (var progressBar = UserDialogs.Instance.Loading(Current.Localization.GetLocalizedString("global.progress.loading"), null, null, true, MaskType.Black))
            {
                try
                {
                    if (IsEmployeeContext)
                    {
                        await CommonView.Sync(null);
                        LoadExtendedMissionOrders(Current);
                    }
                    else
                    {
                        await LoadExtendedMissionOrdersForManager(Current);
                    }

                    // Runs only after a successful load, so the message and visibility flags match
                    // the new list.
                    InitEmptyListOrEmptyFilterText();
                }
                catch (Exception exc)
                {
                    Current.Device.AppCenterReportException(new Exception("Method : FillMissionsOrderList" + exc.Message));
                    Current.Device.QueueToastFormXamlPage(new ToastMessage(string.Empty, Current.Localization.GetLocalizedString("exception.client.unknownError"), ToastState.JustInfo), this);
                }
            }
        }

        /// <summary>
        /// Chargement des missions orders étendues
        /// </summary>
        /// <param name="viewModel">Model de présentation</param>
        public void LoadExtendedMissionOrders(IViewModel viewModel)
        {
            // Loaded before GetSortedMissionOrders is read. The sorted orders are then narrowed by
            // the stored filter, keeping their order, and each is wrapped together with viewModel.
            viewModel.LoadExtendedMissionOrders();

            ExtendedMissionOrders = new ObservableCollection<BindableMissionOrder>(viewModel
                .GetSortedMissionOrders().Where(mo => GetMissionOrderFromStateFilterCondition(mo, SelectedMissionOrderFilter))
                .Select(missionOrder => new BindableMissionOrder(missionOrder, viewModel)));
        }

        /// <summary>
        /// Manager mode lists the orders from ListMissionsToValidate limited to
        /// MissionTypeFilter.MissionOrder, with no state filter applied. An existing collection is
        /// cleared and refilled so bindings keep the same instance; on the first load a new
        /// collection is created instead.
        /// </summary>
        public async Task LoadExtendedMissionOrdersForManager(IViewModel viewModel)
        {
            var missionOrdersToValidate = await viewModel.ListMissionsToValidate(null, MissionTypeFilter.MissionOrder);

            if(ExtendedMissionOrders != null)
            {
                ExtendedMissionOrders.Clear();
                missionOrdersToValidate.ForEach(mo => ExtendedMissionOrders.Add(new BindableMissionOrder(mo)));
            }
            else
                ExtendedMissionOrders = new ObservableCollection<BindableMissionOrder>(missionOrdersToValidate.Select(missionOrder => new BindableMissionOrder(missionOrder)));
        }

        /// <summary>
        /// Initialisation du sélecteur de filtre des états des ordres de mission
        /// </summary>
        public void InitMissionOrdersFilter()
        {
            // The entries give the display order of the choices, with None (no state filtering)
            // first. GetMissionOrderFromStateFilterCondition turns every key other than None into
            // a MissionState by its name.
            this.ListMissionOrderStateFilter = new ObservableCollection<KeyValuePair<MissionStateFilter, string>>
            {
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.None, Current.Localization.GetLocalizedString("missionOrder.filter.state.none")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Active, Current.Localization.GetLocalizedString("mission.State.Active")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Submitted, Current.Localization.GetLocalizedString("mission.State.Submitted")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Rejected, Current.Localization.GetLocalizedString("mission.State.Rejected")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Validated, Current.Localization.GetLocalizedString("mission.State.Validated")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.ValidatedAndExported, Current.Localization.GetLocalizedString("mission.State.ValidatedAndExported")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Closed, Current.Localization.GetLocalizedString("mission.State.Closed")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.InValidation, Current.Localization.GetLocalizedString("mission.State.InValidation")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Canceled,  Current.Localization.GetLocalizedString("mission.State.Canceled"))
            };
        }

        /// <summary>
        /// FillMissionsOrderList catches errors inside its try block, so the refresh indicator is
        /// normally cleared even when loading fails. Delete and validate/submit/close also use this
        /// method as their reload after the action.
        /// </summary>
        public async Task RefreshData()
        {
            await FillMissionsOrderList();
            IsRefreshing = false;
        }

        /// <summary>
        /// Filtrage des missions orders
        /// </summary>
        /// <param name="missionOrderStateFilter">Filtre de sélection des états</param>
        /// <param name="viewModel">Modèle de présentation</param>
        public void DoFilterMissionOrder(KeyValuePair<MissionStateFilter, string> missionOrderStateFilter, IViewModel viewModel)
        {
            // Until the first load finishes, the collection is null and filtering is skipped. The
            // caller still records the chosen filter, and the first employee load then applies it.
            if (this.ExtendedMissionOrders == null) return;

            viewModel.LoadExtendedMissionOrders();

            // Cleared and refilled in place rather than replaced. It filters by the key passed in,
            // not by SelectedMissionOrderFilter, which the caller updates afterward.
            this.ExtendedMissionOrders.Clear();
            var sortedMissionOrders = viewModel.GetSortedMissionOrders().Where(mo => GetMissionOrderFromStateFilterCondition(mo, missionOrderStateFilter.Key))
                .ToList();
            sortedMissionOrders.ForEach(sortedMissionOrder =>
                this.ExtendedMissionOrders.Add(new BindableMissionOrder(sortedMissionOrder, viewModel)));
        }

        /// <summary>
        /// Decides whether one order passes a filter. Every passing case also requires
        /// Mission.IsVisibleInMissionList, and a null order or mission never passes. With None,
        /// only visibility counts.
        /// </summary>
        private bool GetMissionOrderFromStateFilterCondition(ExtendedInvoice missionOrder, MissionStateFilter missionOrderFilterState)
        {
            if(missionOrderFilterState == MissionStateFilter.None)
                return missionOrder?.Mission?.IsVisibleInMissionList ?? false;

            // Maps the filter to a MissionState by member name; for example,
            // MissionStateFilter.Submitted becomes MissionState.Submitted. If no name matches,
            // TryParse leaves the default MissionState, which then goes through the comparisons
            // below.
            Enum.TryParse(missionOrderFilterState.ToString(), out MissionState missionorderState);

            // InValidation and Validated are tested with the mission's IsInValidation and
            // IsValidated checks instead of a direct comparison with State.
            if(missionorderState == MissionState.InValidation)
            {
                if (missionOrder?.Mission?.IsInValidation() ?? false)
                    return missionOrder?.Mission?.IsVisibleInMissionList ?? false;
                else
                    return false;
            }

            if (missionorderState == MissionState.Validated)
            {
                if (missionOrder?.Mission?.IsValidated() ?? false)
                    return missionOrder?.Mission?.IsVisibleInMissionList ?? false;
                else
                    return false;
            }

            // Every other state needs an exact State match. For example, filter Closed keeps a
            // visible mission whose State is Closed and drops one whose State is Active.
            if (missionOrder?.Mission?.State == missionorderState)
                return missionOrder?.Mission?.IsVisibleInMissionList ?? false;

            return false;
        }

        /// <summary>
        /// Sélection d'un ordre de mission
        /// </summary>
        private void SelectMissionOrder()
        {
            // With no selection nothing is opened, but the selection is still cleared below.
            if (SelectedMissionOrder != null)
            {
                var parameters = new Dictionary<string, object>
                {
                    { "MissionOrderId", SelectedMissionOrder?.ExtendedMissionOrder?.Mission?.Id },
                    { "IsEmployeeContext", IsEmployeeContext }
                };
                NavigationService.NavigateTo("MissionOrderPage", parameters);
            }

            // Clearing the selection lets the same row be picked again to reopen it.
            SelectedMissionOrder = null;
        }

        /// <summary>
        /// Sélection du fitre de mission order
        /// </summary>
        /// <param name="missionOrderStateFilter">filtre de mission order selectionné</param>
        private void SelectMissionOrderStateFilter(KeyValuePair<MissionStateFilter, string> missionOrderStateFilter)
        {
            // The add button is hidden on every filter change; InitEmptyListOrEmptyFilterText
            // shows it again only for an empty, unfiltered employee list. In manager mode nothing
            // else happens.
            IsMissionOrderAddButtonVisible = false;
            if(IsEmployeeContext)
            {
                DoFilterMissionOrder(missionOrderStateFilter, Current);
                // Stored after filtering and before the empty-text update, which reads it. Later
                // full loads in LoadExtendedMissionOrders apply it as well.
                SelectedMissionOrderFilter = missionOrderStateFilter.Key;
                InitEmptyListOrEmptyFilterText();
            }
        }

        /// <summary>
        /// Initialiser le text pour le message affiché lorsque la liste est vide
        /// </summary>
        private void InitEmptyListOrEmptyFilterText()
        {
            // There are three outcomes. An employee with no filter and no orders gets the
            // no-mission message and the add button. Any other empty or null list gets the
            // filter-empty message for employees and the no-mission message for managers. A
            // non-empty list leaves EmptyListMessage unchanged.
            if (SelectedMissionOrderFilter == MissionStateFilter.None && ExtendedMissionOrders.IsNullOrEmpty() && IsEmployeeContext)
            {
                EmptyListMessage = Current.Localization.GetLocalizedString("mission.list.noMission");
                IsMissionOrderAddButtonVisible = true;
                MissionOrderAddButtonText = Current.Localization.GetLocalizedString("missionOrder.list.walkthrough"); 
            }
            else if (ExtendedMissionOrders == null || ExtendedMissionOrders.Count == 0)
                EmptyListMessage = IsEmployeeContext ? Current.Localization.GetLocalizedString("filter.empty") : Current.Localization.GetLocalizedString("mission.list.noMission");

            // Filters show only for employees, and only when the list has items or a filter is
            // active, so a user whose filter matched nothing can still change it. A null list
            // counts as non-empty here, because null != 0 is true.
            IsFilterVisible = (ExtendedMissionOrders?.Count != 0 || SelectedMissionOrderFilter != MissionStateFilter.None) && IsEmployeeContext;
        }

        /// <summary>
        /// Retourne vers la page d'accueil
        /// </summary>
        private void ReturnHomeButton()
        {
            ViewModel.NavigationService.NavigateTo("Main", null);
        }

        /// <summary>
        /// Exporte le Mission order selectionné
        /// </summary>
        /// <param name="missionOrder">missionOrder a exporter</param>
        private void ExportMissionOrder(BindableMissionOrder missionOrder)
        {
            // Recorded in CurrentMissionOrder before moving to the format selector with the
            // mission id. That id is null when the order or its mission is null.
            CurrentMissionOrder = missionOrder;
            NavigationService.NavigateTo("FormatSelector", missionOrder?.ExtendedMissionOrder?.Mission?.Id);
        }

        private async Task ValidateOrSubmitOrCloseMissionOrder(BindableMissionOrder missionOrder)
        {
            using (var progressBar = UserDialogs.Instance.Loading(Current.Localization.GetLocalizedString("global.progress.loading"), null, null, true))
            {
                // The loading dialog stays up until Current.ValidateOrSubmitOrClose completes.
                // RefreshData is handed over as a callback, and dispatch and activity pass through
                // unchanged.
                await Current.ValidateOrSubmitOrClose(missionOrder?.ExtendedMissionOrder?.Mission, dispatch, activity, async () => await RefreshData());
            }
        }

        /// <summary>
        /// Supprime une mission de la liste
        /// </summary>
        /// <param name="missionOrder">missionOrder a supprimer</param>
        private void DeleteMissionOrder(BindableMissionOrder missionOrder)
        {
            var text = Current.Localization.GetLocalizedString("missionOrder.deleteMessage");
            // Asks for confirmation first; only the confirming callback deletes the order and
            // reloads.
            Current.Device.ShowChoiceMessage(string.Empty, text, Current.Localization.GetLocalizedString("item.form.deleteYes"),
                    Current.Localization.GetLocalizedString("item.form.deleteNo"), null, dispatch, async () =>
                    {
                        // DeleteItem is not awaited here, so RefreshData starts as soon as the
                        // call returns.
                        Current.DeleteItem(dispatch, missionOrder?.ExtendedMissionOrder?.Mission);
                        await RefreshData();
                    }, null, null);
        }

        /// <summary>
        /// Naviguer vers la saisie de mission
        /// </summary>
        private void NavigateToAddMissionOrderPage()
        {
            // Always opens the order page in employee mode with a null id, whatever the current
            // context. InitEmptyListOrEmptyFilterText makes this button visible only in employee
            // mode.
            var parameters = new Dictionary<string, object>
            {  
               { "IsEmployeeContext", true },
               { "MissionOrderId", null }
            };

            NavigationService.NavigateTo("MissionOrderPage", parameters);
        }
        
        /// <summary>
        /// Initialise les labels pour le affichage du header selon la plateforme et le contexte de l'utilisateur.
        /// </summary>
        /// <param name="devicePlatforme">la plateforme selectionnée</param>
        private void SetHeader(string devicePlatforme)
        {
            // On iOS both headers are hidden; elsewhere exactly one shows: the employee header in
            // employee mode, the manager header otherwise. The title depends only on the mode.
            if (devicePlatforme == Device.iOS)
            {
                IsHeaderVisible = false;
                IsManagerHeaderVisible = false;
            }
            else
            {
                IsHeaderVisible = IsEmployeeContext;
                IsManagerHeaderVisible = !IsEmployeeContext;
            }

            MissionOrdersListHeaderTitle = IsEmployeeContext ? Current.Localization.GetLocalizedString("main.menu.missionOrders") : Current.Localization.GetLocalizedString("company.missionOrder.list");
        }
    }
}
