/*
 * Request payload for adding a card for several users under one company link, with payment
 * settings attached.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.Payment
{
    public class AddSwanCardInput
    {
        public PaymentConfigs PaymentConfigs { get; set; }
        public List<UserInformations> UsersInformations { get; set; }
        public Guid CompanyLinkId { get; set; }

        public AddSwanCardInput()
        {

        }

        /// <summary>
        /// When no configuration is passed, a default PaymentConfigs is created, so this
        /// constructor never leaves it null. The parameterless one does leave it null.
        /// </summary>
        public AddSwanCardInput(List<UserInformations> UsersInformations, Guid CompanyLinkId, PaymentConfigs paymentConfigs = null)
        {
            PaymentConfigs = paymentConfigs ?? new PaymentConfigs();
            this.UsersInformations = UsersInformations;
            this.CompanyLinkId = CompanyLinkId;
        }
    }
}
