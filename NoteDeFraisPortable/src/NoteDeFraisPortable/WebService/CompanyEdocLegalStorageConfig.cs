/*
 * Holds a company's legal storage settings: the Countries value from the base input, a login and
 * password, and optional collaborative space and partner org ids. The static helpers convert this
 * object to and from the serialized string form used to store it.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Client;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyEdocLegalStorageConfig : LegalStorageInput
    {
        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public Guid? CollaborativeSpaceId { get; set; }
        [DataMember]
        public Guid? PartnerOrgId { get; set; }

        public CompanyEdocLegalStorageConfig() { }
        /// <summary>
        /// Each constructor sets Countries plus one group of fields, and the rest stay null.
        /// </summary>
        public CompanyEdocLegalStorageConfig(string countries, Guid? collaborativeSpaceId, Guid? partnerOrgId)
        {
            Countries = countries;
            CollaborativeSpaceId = collaborativeSpaceId;
            PartnerOrgId = partnerOrgId;
        }

        public CompanyEdocLegalStorageConfig(string countries) 
        {
           Countries = countries;
        }

        public CompanyEdocLegalStorageConfig(string countries, string login, string password) 
        {
            Countries = countries;
            Login = login;
            Password = password;
        }

        /// <summary>
        /// Parses the whole stored string back into a config.
        /// </summary>
        public static CompanyEdocLegalStorageConfig GetLegalStorageConfig(string legalStorageInputStr)
        {
            return legalStorageInputStr.FromSerializedString<CompanyEdocLegalStorageConfig>();
        }

        /// <summary>
        /// Inverse of GetLegalStorageConfig: turns a config into the string that method reads.
        /// </summary>
        public static string GetLegalStorageConfigStr(CompanyEdocLegalStorageConfig legalStorageInput)
        {
            return legalStorageInput.ToSerializedString();
        }

        /// <summary>
        /// Parses the whole config only to return its Countries value.
        /// </summary>
        public static string GetCounties(string legalStorageInputStr)
        {
            return legalStorageInputStr.FromSerializedString<CompanyEdocLegalStorageConfig>().Countries;
        }
    }
}
