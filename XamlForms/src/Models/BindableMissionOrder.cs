/*
 * Wraps an ExtendedInvoice that represents a mission order so a list view can bind to it, raising
 * a change notification whenever the wrapped invoice is replaced. Its constructors build the
 * wrapper either from a web-service row, translating the state on the way, or from an existing
 * invoice. With an existing invoice, the caller's context decides whether mission details come
 * from JSON extra data or whether swipe actions are enabled. The swipe flags are first reset to
 * false, then switched on from the button types the view model returns for the mission's menu
 * type.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace XamlForms.Models
{
    public class BindableMissionOrder : BindableModel
    {
        public bool IsSwipeToDeleteEnabled { get; set; }
        public bool IsSwipeToCloseEnabled { get; set; }
        public bool IsSwipeToExportEnabled { get; set; }
        public bool IsSwipeToSubmitEnabled { get; set; }
        public bool IsSwipeToValidateEnabled { get; set; }

        public ExtendedInvoice ExtendedMissionOrder
        {
            get { return _extendedInvoice; }
            set
            {
                _extendedInvoice = value;
                RaisePropertyChanged();
            }
        }
        
        private List<MissionButtonType> MissionOrderButtonType { get; set; }
        private ExtendedInvoice _extendedInvoice { get; set; }

        public BindableMissionOrder()
        {
            // The swipe flags are never set here, so they keep the bool default of false, and the
            // mission is built from an empty ExtendedMission.
            ExtendedMissionOrder = new ExtendedInvoice(
                null, new ExtendedMission(new ExtendedMission()), null);
        }

        public BindableMissionOrder(MissionsJoinUsersOutput missionOrder)
        {
            InitSwipeItemsValue();

            ExtendedMission extendedMission = new ExtendedMission()
            {
                StartDate = missionOrder.StartDate,
                MissionOrderEndDate = missionOrder.MissionOrderEndDate,
                State = IsInValidation(missionOrder.State, missionOrder.CurrentValidator_Id) ? MissionState.WaitingValidation : missionOrder.State,
                IdShort = missionOrder.IdShort,
                MissionOrderDeparture = missionOrder.MissionOrderDeparture,
                MissionOrderDestination = missionOrder.MissionOrderDestination,
                MissionType = missionOrder.MissionType,
                Id = missionOrder.Id
            };

            ExtendedMissionOrder = new ExtendedInvoice(null, new ExtendedMission(extendedMission), null);

            // These assignments go through the already stored invoice, so its setter's
            // notification has fired before they run.
            ExtendedMissionOrder.Name = missionOrder.Name;
            ExtendedMissionOrder.SetOwnerFullName(missionOrder.UserFullName);
        }

        public BindableMissionOrder(ExtendedInvoice missionOrder, IViewModel viewModel, bool isEmployeeContext = true)
        {
            InitSwipeItemsValue();

            // Outside the employee context, departure, destination and end date come from the
            // invoice's JSON extra data, and the swipe flags stay false; a null result from
            // deserialization sets all three to null on the passed invoice.
            if (!isEmployeeContext)
            {
                var data = JsonConvert.DeserializeObject<MissionOrderDetails>(missionOrder.CategoryExtraDataStr);
                missionOrder.Mission.MissionOrderDestination = data?.Destination;
                missionOrder.Mission.MissionOrderDeparture = data?.Departure;
                missionOrder.Mission.MissionOrderEndDate = data?.EndDate;
            }
            else
            {
                // The mission picks a menu type, the menu type picks the button list, and that
                // list drives the swipe flags.
                this.MissionOrderButtonType = viewModel.GetMissionButtonsFromViewType(viewModel.GetMissionMenuType(missionOrder.Mission));
                InitSwipeItems();
            }

            // The invoice is assigned last, so the change notification fires after its mission
            // fields are filled in.
            ExtendedMissionOrder = missionOrder;
        }

        private void InitSwipeItemsValue()
        {
            IsSwipeToDeleteEnabled = false;
            IsSwipeToCloseEnabled = false;
            IsSwipeToExportEnabled = false;
            IsSwipeToSubmitEnabled = false;
            IsSwipeToValidateEnabled = false;
        }

        private void InitSwipeItems()
        {
            // Button types without a case here are ignored, and a repeated type only sets the same
            // flag again.
            foreach (MissionButtonType type in MissionOrderButtonType)
            {
                switch (type)
                {
                    case MissionButtonType.Close:
                        this.IsSwipeToCloseEnabled = true;
                        break;
                    case MissionButtonType.Export:
                        this.IsSwipeToExportEnabled = true;
                        break;
                    case MissionButtonType.Delete:
                        this.IsSwipeToDeleteEnabled = true;
                        break;
                    case MissionButtonType.Submit:
                        this.IsSwipeToSubmitEnabled = true;
                        break;
                    case MissionButtonType.Validate:
                        this.IsSwipeToValidateEnabled = true;
                        break;
                }
            }
        }

        private bool IsInValidation(MissionState? state, Guid? currentValidatorId)
        {
            // True only when both conditions hold, so a validator id on a state other than
            // Submitted has no effect.
            return (currentValidatorId != null && state == MissionState.Submitted);
        }
    }
}
