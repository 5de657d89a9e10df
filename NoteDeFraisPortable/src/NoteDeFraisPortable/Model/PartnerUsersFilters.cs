/*
 * Filter set for partner-user queries: a group tag, a name-or-email string, a user id, first name,
 * last name and mail substrings, and a PartnerUserType. Every constructor argument defaults to
 * null, so new PartnerUsersFilters() sets no criterion and a caller can pass just the ones it
 * needs by name.
 */
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class PartnerUsersFilters
    {
        /// <summary>
        /// Parameter order differs from property order: groupTag comes first positionally, ahead of
        /// nameOrEmail.
        /// </summary>
        public PartnerUsersFilters(TagFilters groupTag = null, string nameOrEmail = null, Guid? userId = null, string firstNameSubString = null, string lastNameSubString = null, string mailSubString = null, PartnerUserType? partnerUserType = null)
        {
            NameOrEmail = nameOrEmail;
            GroupTag = groupTag;
            UserId = userId;
            FirstNameSubString = firstNameSubString;
            LastNameSubString = lastNameSubString;
            MailSubString = mailSubString;
            PartnerUserType = partnerUserType;
        }

        [DataMember]
        public string NameOrEmail { get; set; }

        [DataMember]
        public TagFilters GroupTag { get; set; }

        /// <summary>
        /// IsRequired = false here matches the DataMember default, so these members deserialize the
        /// same way as NameOrEmail and GroupTag.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? UserId { get; set; }

        [DataMember(IsRequired = false)]
        public string FirstNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string LastNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string MailSubString { get; set; }

        [DataMember(IsRequired = false)]
        public PartnerUserType? PartnerUserType { get; set; }
    }
}
