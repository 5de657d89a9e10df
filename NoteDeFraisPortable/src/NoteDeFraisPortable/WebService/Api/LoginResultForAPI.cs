/*
 * Serializable data-contract result describing a signed-in user: the identifier, first and last
 * name, mail address and a token string, all filled by one constructor.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginResultForAPI
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserFirstName { get; set; }

        [DataMember]
        public string UserLastName { get; set; }

        [DataMember]
        public string UserMail { get; set; }

        /// <summary>
        /// The token is carried as a plain string, and nothing in this class checks or parses it.
        /// </summary>
        [DataMember]
        public string UserToken { get; set; }

        /// <summary>
        /// Each argument is copied straight onto its property, with no validation or trimming.
        /// </summary>
        public LoginResultForAPI(Guid userId,
            string userFirstName,
            string userLastName,
            string userMail,
            string userToken)
        {
            UserId = userId;
            UserFirstName = userFirstName;
            UserLastName = userLastName;
            UserMail = userMail;
            UserToken = userToken;
        }
    }
}
