/*
 * Data contract for a back-end user's identity, names, mail, group ids, test flag and access type,
 * all serialized under the shared contract namespace. Permissions are checked as flags on
 * AccessType.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BackendUserDetails
    {
        public BackendUserDetails()
        {

        }

        /// <summary>
        /// The optional arguments default to null names, AccessType None and IsTest false. The
        /// group list reference is stored as passed.
        /// </summary>
        public BackendUserDetails(string identifier, string fullName, string mail, List<System.Guid> userGroups, string firstName = null, string lastName = null, BackendUserAccessTypeEnum accessType = BackendUserAccessTypeEnum.None, bool isTest = false)
        {
            this.Identifier = identifier;
            this.FullName = fullName;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Mail = mail;
            this.UserGroups = userGroups;
            this.AccessType = accessType;
            this.IsTest = isTest;
        }

        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string FullName { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Mail { get; set; }
        [DataMember]
        public List<System.Guid> UserGroups { get; set; }

        [DataMember]
        public bool IsTest { get; set; }

        [DataMember]
        public BackendUserAccessTypeEnum AccessType { get; set; }

        #region Methods

        /// <summary>
        /// HasFlag is true only when every bit set in the argument is also set in AccessType, so a
        /// combined value requires all of its flags.
        /// </summary>
        public bool HasAccessType(BackendUserAccessTypeEnum accessType) => AccessType.HasFlag(accessType);

        #endregion

    }

}
