/*
 * Payload naming a banking account, optionally tied to a company link.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class BankingAccountInput
    {
        public string AccountName { get; set; }
        public Guid? CompanyLinkId { get; set; }

        public BankingAccountInput(string accountName, Guid? companyLinkId = null)
        {
            this.AccountName = accountName;
            this.CompanyLinkId = companyLinkId;
        }
    }
}
