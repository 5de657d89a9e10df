/*
 * Holds login-related role flags, the manager's user record, the company's current offer and an
 * optional accountant id as a plain property bag. The parameterized constructor copies each
 * argument unchanged into its matching property; nothing is validated or derived.
 */
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    public class LoginResultInputs
    {
        /// <summary>
        /// Leaves every flag false and Manager, CurrentOffer and AccountantId null until set.
        /// </summary>
        public LoginResultInputs()
        {

        }

        public LoginResultInputs(bool isManagerOrValidator, bool isReviewer, bool isVehiclesValidator, 
            bool hasAttachmentRequest, UserAndLogin manager, CompanyOffer currentOffer, Guid? accountantId) 
        {
            this.IsManagerOrValidator = isManagerOrValidator;
            this.IsReviewer = isReviewer;
            this.IsVehiclesValidator = isVehiclesValidator;
            this.HasAttachmentRequest = hasAttachmentRequest;
            this.Manager = manager;
            this.CurrentOffer = currentOffer;
            this.AccountantId = accountantId;
        }

        public bool IsManagerOrValidator { get; set; }
        public bool IsReviewer { get; set; }
        public bool IsVehiclesValidator { get; set; }
        public bool HasAttachmentRequest { get; set; }

        public UserAndLogin Manager { get; set; }

        public CompanyOffer CurrentOffer { get; set; }
        public Guid? AccountantId { get; set; }
    }
}
