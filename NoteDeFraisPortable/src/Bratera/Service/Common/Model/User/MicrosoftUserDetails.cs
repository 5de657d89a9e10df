using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.User
{
    /// <summary>
    /// Describes the details fetched from Microsoft Graph API
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MicrosoftUserDetails
    {
        /// <summary>
        /// The mail address of the Microsoft user
        /// </summary>
        [DataMember]
        public string UserMail { get; set; }

        /// <summary>
        /// The tenant id of the Microsoft user
        /// </summary>
        [DataMember]
        public string TenantId { get; set; }

        /// <summary>
        /// The first name of the Microsoft user
        /// </summary>
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// The last name of the Microsoft user
        /// </summary>
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so any serializer that needs one cannot build
        /// this type.
        /// </summary>
        public MicrosoftUserDetails(string userMail,
                                    string tenantId,
                                    string firstName,
                                    string lastName)
        {
            UserMail = userMail;
            TenantId = tenantId;
            FirstName = firstName;
            LastName = lastName;
        }
    }
}
