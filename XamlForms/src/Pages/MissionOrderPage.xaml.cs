/*
 * Drives a mission order form page: builds a MissionOrderViewModel that is also the page's
 * BindingContext, lets a custom-fields holder ask it to repopulate projects, and refreshes
 * destination, departure, project label and attachment count each time the page appears. Those
 * refresh values come from static members of ViewModel. On Android, MessagingCenter messages
 * trigger the same refreshes between appearances. Event handlers forward UI events to view-model
 * methods or commands, and leaving the page starts deletion of the mission order's local attached
 * files.
 */
namespace XamlForms.Pages
{
    using global::Bratera.Common.Taxes;
    using global::Bratera.Foundations.Serialization;
    using global::Bratera.Service.Common;
    using NoteDeFraisPortable.Mobile.Utils;
    using NoteDeFraisPortable.Model;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using XamlForms.Utils;
    using XamlForms.Utils.CustomComponents;
    using XamlForms.ViewModels;
    using NoteDeFraisPortable;

    /// <summary>
    /// Mission order page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionOrderPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissionOrderPage" /> class.
        /// </summary>
        /// <param name="missionOrderId">The mission order id.</param>
        /// <param name="isEmployeeContext">if set to <c>true</c> [is employee context].</param>
        public MissionOrderPage(Guid? missionOrderId = null, bool isEmployeeContext = true)
        {
            ViewModel.AppCenterTrackEvent(nameof(MissionOrderPage));
            // Assigning the view model first makes it the BindingContext before
            // InitializeComponent builds the XAML, and the named controls used below exist only
            // after InitializeComponent.
            this.MissionOrderViewModel = new MissionOrderViewModel(missionOrderId, isEmployeeContext, this);
            this.InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                // The key embeds this page's hash code, so only a sender using that exact key
                // reaches this instance; the destination and departure keys are fixed and reach
                // every subscribed page.
                MessagingCenter.Subscribe<object>(this, "OnAppearingTriggerForMissionOrderPage" + this.GetHashCode().ToString(), (sender) =>
                {
                    this.OnMissionOrderProjectSet();
                });

                MessagingCenter.Subscribe<object>(this, "OnMissionOrderDestinationSet", (sender) =>
                {
                    OnMissionOrderDestinationSet();
                });

                MessagingCenter.Subscribe<object>(this, "OnMissionOrderDepartureSet", (sender) =>
                {
                    OnMissionOrderDepartureSet();
                });

                MessagingCenter.Subscribe<object>(this, "AttachedFileUpdate", (sender) =>
                {
                    // A missing count becomes 0 here, whereas OnMissionOrderProjectSet keeps the
                    // current count when none is set.
                    this.MissionOrderViewModel.AttachedFileCount = ViewModel.InvoiceAttachedFilesCount.GetValueOrDefault();
                });
            }

            this.CustomFieldsHolder.CustomFieldUseType = CustomFieldUseTypeEnum.MissionOrder;
            this.CustomFieldsHolder.CustomFieldContext = CustomFieldContext.Standard;
            
            // Runs when the holder asks for a project refresh, passing its selected values and an
            // optional project to limit to.
            this.CustomFieldsHolder.RefreshProjects = (selectedCustomFieldValues, limitToProjectId) =>
            {
                this.MissionOrderViewModel.PopulateProjectsList(ViewModel.Current, selectedCustomFieldValues, limitToProjectId);
            };
            // Handing the holder to the view model is what lets SetCustomFieldCellHeight reach it.
            this.MissionOrderViewModel.CustomFieldHolder = this.CustomFieldsHolder;
        }

        /// <summary>
        /// Gets or sets the mission order view model.
        /// </summary>
        /// <value>The mission order view model.</value>
        public MissionOrderViewModel MissionOrderViewModel
        {
            get
            {
                // Yields null if BindingContext is ever set to another type, so every handler here
                // relies on it staying a MissionOrderViewModel.
                return this.BindingContext as MissionOrderViewModel;
            }

            set
            {
                this.BindingContext = value;
            }
        }

        /// <inheritdoc/>
        protected override void OnAppearing()
        {           
            base.OnAppearing();
            // Field visibility is settled before the entries are refilled from the current
            // selections.
            SetMissionOrderDepartureVisibility();
            OnMissionOrderDestinationSet();
            OnMissionOrderDepartureSet();
            this.OnMissionOrderProjectSet();
        }

        private void OnMissionOrderProjectSet()
        {
            // A null shared count leaves the existing value, e.g. a page showing 3 files stays at
            // 3.
            this.MissionOrderViewModel.AttachedFileCount = ViewModel.InvoiceAttachedFilesCount ?? MissionOrderViewModel.AttachedFileCount;

            if (ViewModel.SelectedProjectFromXamlForms != null)
            {
                MissionOrderViewModel.SetProjectPickerLabel(ViewModel.Current);
            }         
        }

        private void OnMissionOrderDestinationSet()
        {
            destinationEntry.Unfocus();
            // A freshly picked address wins; otherwise the saved mission destination is used, and
            // the null-conditional chain gives null if any link is missing.
            this.MissionOrderViewModel.DestinationEntry = ViewModel.SelectedAddress?.FullAddress ?? MissionOrderViewModel?.MissionOrder?.ExtendedMissionOrder?.Mission?.MissionOrderDestination;           
        }

        private void OnMissionOrderDepartureSet()
        {
            departureEntry.Unfocus();
            // Mirrors the destination logic with the departure address and saved departure.
            this.MissionOrderViewModel.DepartureEntry = ViewModel.SelectedDepartureAddress?.FullAddress ?? MissionOrderViewModel?.MissionOrder?.ExtendedMissionOrder?.Mission?.MissionOrderDeparture;
        }

        private void SetMissionOrderDepartureVisibility()
        {
            FieldStateEnum visibility = ViewModel.Current.GetDepartureFieldState();

            // Any state other than Hide shows the field, for example Mandatory or an optional
            // state.
            var isVisible = visibility != FieldStateEnum.Hide;

            this.departureField.IsVisible = isVisible;
            if (isVisible)
            {
                // The mandatory indicator is only updated while the field is visible and is left
                // as it was when hidden.
                this.isDepartureMandatoryIndicator.IsVisible = visibility == FieldStateEnum.Mandatory;
            }            
        }

        /// <inheritdoc/>
        protected override void OnDisappearing()
        {
            // The deletion is queued on the main thread without awaiting, so base.OnDisappearing
            // runs without waiting for it to finish.
            Device.InvokeOnMainThreadAsync(() => ViewModel.Current.DeleteLocalAttachedFiles(MissionOrderViewModel.MissionOrder.ExtendedMissionOrder.Id));
            base.OnDisappearing();
        }

        private void NavigateToGoogleAutoComplete(object sender, EventArgs e)
        {
            // The false flag selects the destination search, matching
            // OnMissionOrderDestinationSet.
            this.MissionOrderViewModel.NavigateToGoogleAutoComplete(false);
        }

        private void NavigateToGoogleAutoCompleteFromDeparture(object sender, EventArgs e)
        {
            // The true flag selects the departure search, matching OnMissionOrderDepartureSet.
            this.MissionOrderViewModel.NavigateToGoogleAutoComplete(true);
        }

        /// <summary>
        /// Executes the date picker command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DateChangedEventArgs"/> instance containing the event data.</param>
        private void OnStartDateSelected(object sender, DateChangedEventArgs e)
        {
            // The whole DateChangedEventArgs is passed on, so the command receives both old and
            // new dates.
            this.MissionOrderViewModel.OnStartDateSelectedCommand.Execute(e);
        }

        /// <summary>
        /// Sets the cell height of the custom field.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SetCustomFieldCellHeight(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Only Android copies the measured label height into the holder; other platforms
                // leave its cell height unchanged.
                this.MissionOrderViewModel.CustomFieldHolder.CustomFieldCellHeight = this.label.Height;
            }     
        }
        
        /// <summary>
        /// Removes the spinner.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void ShouldRemoveSpinner(object sender, EventArgs e)
        {
            // Forwards the raw event args to the view-model command that decides on the spinner.
            MissionOrderViewModel.ShouldRemoveSpinnerCommand.Execute(e);
        }
    }
}
