/*
 * Maps status values from several domains to display colors: invoices, missions, cards, company
 * onboarding, bookings, vehicles, events, and a vehicle-active flag. Each GetStateStyle overload
 * sorts its states into one of six named colors. It then asks GetStateStyleByColor for the
 * matching text and background hex pair, so that palette lives in one switch. The
 * GetStateColorForOldMobile overloads instead return one hex string per state from their own
 * literals. They use a different palette and do not always group states the same way as
 * GetStateStyle.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Payment;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class StateStyle
    {
        [DataMember]
        public string TextColor { get; set; }

        /// <summary>
        /// Only the constructor can set this from outside serialization code, whereas TextColor
        /// stays publicly settable.
        /// </summary>
        [DataMember]
        public string BackgroundColor { get; private set; }


        /// <summary>
        /// Stores both strings as given, without checking their format.
        /// </summary>
        public StateStyle(string textColor, string backgroundColor)
        {
            TextColor = textColor;
            BackgroundColor = backgroundColor;
        }


        /// <summary>
        /// Lookup is an exact, case-sensitive match on lowercase names. "grey" and the default
        /// branch return the same pair, so "Green", a typo or null all come back grey. Each call
        /// builds a new instance, so a caller that changes TextColor on its result does not affect
        /// other callers.
        /// </summary>
        public static StateStyle GetStateStyleByColor(string color)
        {
            switch (color)
            {
                case "white":
                    return new StateStyle("#2F455C", "#FFFFFF");
                case "blue":
                    return new StateStyle("#2952CC", "#D6E0FF");
                case "yellow":
                    return new StateStyle("#876D14", "#FDF4D3");
                case "green":
                    return new StateStyle("#0C7A53", "#D0F5E8");
                case "red":
                    return new StateStyle("#A83232", "#F6D9D9");
                case "grey":
                    return new StateStyle("#2F455C", "#E6EAF3");
                default:
                    return new StateStyle("#2F455C", "#E6EAF3");

            }
        }

        /// <summary>
        /// Active gives the green style; inactive gives grey.
        /// </summary>
        public static StateStyle GetStateStyle(Boolean isVehicleActive)
        { 
            return isVehicleActive ? GetStateStyleByColor("green") : GetStateStyleByColor("grey");
        }
        

        /// <summary>
        /// Ready is white, Validated blue and Rejected red. The Uploading, Uploaded and
        /// ValidatedByAccountant states share grey with any unlisted value.
        /// </summary>
        public static StateStyle GetStateStyle(InvoiceState state)
        {
            switch (state)
            {
                case InvoiceState.Ready:
                    return GetStateStyleByColor("white");
                case InvoiceState.Validated:
                    return GetStateStyleByColor("blue");
                case InvoiceState.Rejected:
                    return GetStateStyleByColor("red");
                case InvoiceState.Uploading:
                case InvoiceState.Uploaded:
                case InvoiceState.ValidatedByAccountant:
                    return GetStateStyleByColor("grey");
                default:
                    return GetStateStyleByColor("grey");
            }

        }

        /// <summary>
        /// Submited and UnderValidation share yellow, Invoiced and Reimbursed share green, and the
        /// four closing states are grey. An unlisted value falls to blue rather than grey, unlike
        /// the invoice overload.
        /// </summary>
        public static StateStyle GetStateStyle(MissionState state)
        {
            switch (state)
            {
                case MissionState.Ready:
                    return GetStateStyleByColor("white");
                case MissionState.Submited:
                case MissionState.UnderValidation:
                    return GetStateStyleByColor("yellow");
                case MissionState.Invoiced:
                case MissionState.Reimbursed:
                    return GetStateStyleByColor("green");
                case MissionState.Rejected:
                    return GetStateStyleByColor("red");
                case MissionState.Sent:
                case MissionState.Recovered:
                case MissionState.Deleted:
                case MissionState.Expired:
                    return GetStateStyleByColor("grey");
                default:
                    return GetStateStyleByColor("blue");
            }

        }

        /// <summary>
        /// Approved and Validated are both green. Disabled and Expired are grey, and an unlisted
        /// card state defaults to yellow, the same as PendingApproval.
        /// </summary>
        public static StateStyle GetStateStyle(CardState state)
        {
            switch (state)
            {
                case CardState.PreSubmitted:
                    return GetStateStyleByColor("blue");
                case CardState.PendingApproval:
                    return GetStateStyleByColor("yellow");
                case CardState.Approved:
                case CardState.Validated:
                    return GetStateStyleByColor("green");
                case CardState.Rejected:
                    return GetStateStyleByColor("red");
                case CardState.Disabled:
                case CardState.Expired:
                    return GetStateStyleByColor("grey");
                default:
                    return GetStateStyleByColor("yellow");
            }

        }


        /// <summary>
        /// Takes a nullable status. A null value matches no case and goes to the default, grey, as
        /// do Enabled-free unlisted values. The six waiting and pending states are yellow, and the
        /// three failure states are red.
        /// </summary>
        public static StateStyle GetStateStyle(CompanyOnboardingVerificationStatus? state)
        {
            switch (state)
            {
                case CompanyOnboardingVerificationStatus.Enabled:
                    return GetStateStyleByColor("green");
                case CompanyOnboardingVerificationStatus.WaitingForOnboarding:
                case CompanyOnboardingVerificationStatus.WaitingForIdentityVerification:
                case CompanyOnboardingVerificationStatus.IdentityVerificationProcessing:
                case CompanyOnboardingVerificationStatus.PendingDocumentRequest:
                case CompanyOnboardingVerificationStatus.WaitingForInformation:
                case CompanyOnboardingVerificationStatus.Pending:
                    return GetStateStyleByColor("yellow");
                case CompanyOnboardingVerificationStatus.InsufficientDocumentQuality:
                case CompanyOnboardingVerificationStatus.InvalidIdentity:
                case CompanyOnboardingVerificationStatus.Suspended:
                    return GetStateStyleByColor("red");
                default:
                    return GetStateStyleByColor("grey");
            }
        }

        /// <summary>
        /// Any unlisted booking state shows yellow, the same as Pending.
        /// </summary>
        public static StateStyle GetStateStyle(BookingStateEnum state)
        {
            switch (state)
            {
                case BookingStateEnum.Pending:
                    return GetStateStyleByColor("yellow");
                case BookingStateEnum.Booked:
                    return GetStateStyleByColor("green");
                case BookingStateEnum.Cancelled:
                    return GetStateStyleByColor("red");
                default:
                    return GetStateStyleByColor("yellow");
            }

        }

        /// <summary>
        /// Ready and unlisted vehicle states share blue; Active and Approved share green.
        /// </summary>
        public static StateStyle GetStateStyle(VehicleState state)
        {
            switch (state)
            {
                case VehicleState.Ready:
                    return GetStateStyleByColor("blue");
                case VehicleState.Submitted:
                    return GetStateStyleByColor("yellow");
                case VehicleState.Active:
                case VehicleState.Approved:
                    return GetStateStyleByColor("green");
                case VehicleState.Rejected:
                    return GetStateStyleByColor("red");
                case VehicleState.Disabled:
                    return GetStateStyleByColor("grey");
                default:
                    return GetStateStyleByColor("blue");
            }

        }

        
        /// <summary>
        /// Has no default label. A value outside all five groups reaches the return after the
        /// switch and gets blue, the same as None and the other neutral events. CardRejected sits
        /// in the yellow group, while Rejected, BookingRejected and BookingCancelled are red.
        /// </summary>
        public static StateStyle GetStateStyle(Model.EventType state)
        {
            switch (state)
            {
                case Model.EventType.None:
                case Model.EventType.AllMyHistory:
                case Model.EventType.OtherEvent:
                case Model.EventType.VehicleConfigurationChanged:
                case Model.EventType.ConfirmationAdress:
                case Model.EventType.BookingCommandSubmittedSynchro:
                    return GetStateStyleByColor("blue");
                case Model.EventType.Ready:
                case Model.EventType.CardRejected:
                case Model.EventType.AdministrativeAvanceSubmitted:
                case Model.EventType.ReadyForSubmit:
                case Model.EventType.BookingRequestSubmitted:
                case Model.EventType.BookingRequestModified:
                case Model.EventType.BookingRequestRequestChanged:
                case Model.EventType.VehicleReadyForCheckin:
                    return GetStateStyleByColor("yellow");
                case Model.EventType.Reimbursed:
                case Model.EventType.Paid:
                case Model.EventType.CardValidated:
                case Model.EventType.BookingConfirmed:
                case Model.EventType.Registered:
                    return GetStateStyleByColor("green");
                case Model.EventType.Rejected:
                case Model.EventType.BookingRejected:
                case Model.EventType.BookingCancelled:
                    return GetStateStyleByColor("red");
                case Model.EventType.Clean:
                case Model.EventType.AuditResetToHarmonization:
                case Model.EventType.AuditResetToHarmonized:
                case Model.EventType.AuditResetToReceived:
                case Model.EventType.CardDeleted:
                case Model.EventType.BookingRequestDeleted:
                case Model.EventType.AdvanceCancellation:
                    return GetStateStyleByColor("grey");
            }
            return GetStateStyleByColor("blue");
        }


        /// <summary>
        /// Returns a single literal color rather than a StateStyle, so palette changes in
        /// GetStateStyleByColor do not reach these overloads.
        /// </summary>
        public static string GetStateColorForOldMobile(Boolean isVehicleActive)
        {
            return isVehicleActive ? "#10A36E" : "#2F455C";
        }

        /// <summary>
        /// Ready, Rejected and Validated each get their own value, and the three upload-related
        /// states share one. Any other value reaches the return after the switch and gets
        /// "#C49F1D", whereas GetStateStyle sends unlisted invoice states to grey.
        /// </summary>
        public static string GetStateColorForOldMobile(InvoiceState state)
        {
            switch (state)
            {
                case InvoiceState.Ready:
                    return "#2952CC";
                case InvoiceState.Rejected:
                    return "#D23F3F";
                case InvoiceState.Validated:
                    return "#10A36E";
                case InvoiceState.Uploading:
                case InvoiceState.Uploaded:
                case InvoiceState.ValidatedByAccountant:
                    return "#2F455C";
            }
            return "#C49F1D";
        }




        /// <summary>
        /// Groups Approved with PreSubmitted here, while GetStateStyle groups Approved with
        /// Validated. Unlisted states share the PendingApproval value.
        /// </summary>
        public static string GetStateColorForOldMobile(CardState state)
        {
            switch (state)
            {
                case CardState.Approved:
                case CardState.PreSubmitted:
                    return "#2952CC";
                case CardState.PendingApproval:
                    return "#C49F1D";
                case CardState.Validated:
                    return "#10A36E";
                case CardState.Rejected:
                    return "#D23F3F";
                case CardState.Disabled:
                case CardState.Expired:
                    return "#2F455C";
                default:
                    return "#C49F1D";
            }
        }

        /// <summary>
        /// Uses the same three groups as the matching GetStateStyle overload. A null status falls
        /// to the default "#2F455C".
        /// </summary>
        public static string GetStateColorForOldMobile(CompanyOnboardingVerificationStatus? state)
        {
            switch (state)
            {
                case CompanyOnboardingVerificationStatus.Enabled:
                    return "#10A36E";
                case CompanyOnboardingVerificationStatus.WaitingForOnboarding:
                case CompanyOnboardingVerificationStatus.WaitingForIdentityVerification:
                case CompanyOnboardingVerificationStatus.IdentityVerificationProcessing:
                case CompanyOnboardingVerificationStatus.PendingDocumentRequest:
                case CompanyOnboardingVerificationStatus.WaitingForInformation:
                case CompanyOnboardingVerificationStatus.Pending:
                    return "#C49F1D";
                case CompanyOnboardingVerificationStatus.InsufficientDocumentQuality:
                case CompanyOnboardingVerificationStatus.InvalidIdentity:
                case CompanyOnboardingVerificationStatus.Suspended:
                    return "#D23F3F";
                default:
                    return "#2F455C";
            }
        }


        /// <summary>
        /// Unlisted booking states share the Pending value, as in GetStateStyle.
        /// </summary>
        public static string GetStateColorForOldMobile(BookingStateEnum state)
        {
            switch (state)
            {
                case BookingStateEnum.Pending:
                    return "#C49F1D";
                case BookingStateEnum.Booked:
                    return "#10A36E";
                case BookingStateEnum.Cancelled:
                    return "#D23F3F";
                default:
                    return "#C49F1D";
            }
        }


        /// <summary>
        /// Invoiced is grouped with Submited and UnderValidation here, while GetStateStyle puts it
        /// with Reimbursed. Unlisted states share Ready's value.
        /// </summary>
        public static string GetStateColorForOldMobile(MissionState state)
        {
            switch (state)
            {
                case MissionState.Ready:
                    return "#2952CC";
                case MissionState.Submited:
                case MissionState.UnderValidation:
                case MissionState.Invoiced:
                    return "#C49F1D";
                case MissionState.Reimbursed:
                    return "#10A36E";
                case MissionState.Rejected:
                    return "#D23F3F";
                case MissionState.Sent:
                case MissionState.Recovered:
                case MissionState.Deleted:
                case MissionState.Expired:
                    return "#2F455C";
                default:
                    return "#2952CC";
            }
        }





        /// <summary>
        /// Uses the same grouping as the vehicle GetStateStyle overload, with unlisted states
        /// matching Ready.
        /// </summary>
        public static string GetStateColorForOldMobile(VehicleState state)
        {
            switch (state)
            {
                case VehicleState.Ready:
                    return "#2952CC";
                case VehicleState.Submitted:
                    return "#C49F1D";
                case VehicleState.Active:
                case VehicleState.Approved:
                    return "#10A36E";
                case VehicleState.Rejected:
                    return "#D23F3F";
                case VehicleState.Disabled:
                    return "#2F455C";
                default:
                    return "#2952CC";
            }
        }


        
        /// <summary>
        /// Mirrors the event grouping of GetStateStyle. Values outside the switch return the same
        /// string as None after the switch ends.
        /// </summary>
        public static string GetStateColorForOldMobile(Model.EventType state)
        {
            switch (state)
            {
                case Model.EventType.None:
                case Model.EventType.AllMyHistory:
                case Model.EventType.OtherEvent:
                case Model.EventType.VehicleConfigurationChanged:
                case Model.EventType.ConfirmationAdress:
                case Model.EventType.BookingCommandSubmittedSynchro:
                    return "#2952CC";
                case Model.EventType.Ready:
                case Model.EventType.CardRejected:
                case Model.EventType.AdministrativeAvanceSubmitted:
                case Model.EventType.ReadyForSubmit:
                case Model.EventType.BookingRequestSubmitted:
                case Model.EventType.BookingRequestModified:
                case Model.EventType.BookingRequestRequestChanged:
                case Model.EventType.VehicleReadyForCheckin:
                    return "#C49F1D";
                case Model.EventType.Reimbursed:
                case Model.EventType.Paid:
                case Model.EventType.CardValidated:
                case Model.EventType.BookingConfirmed:
                case Model.EventType.Registered:
                    return "#10A36E";
                case Model.EventType.Rejected:
                case Model.EventType.BookingRejected:
                case Model.EventType.BookingCancelled:
                    return "#D23F3F";
                case Model.EventType.Clean:
                case Model.EventType.AuditResetToHarmonization:
                case Model.EventType.AuditResetToHarmonized:
                case Model.EventType.AuditResetToReceived:
                case Model.EventType.CardDeleted:
                case Model.EventType.BookingRequestDeleted:
                case Model.EventType.AdvanceCancellation:
                    return "#2F455C";
            }
            return "#2952CC";
        }

    }
}
