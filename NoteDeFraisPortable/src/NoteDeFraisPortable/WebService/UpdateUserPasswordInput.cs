/*
 * Carries a password change to the web service as a data contract. The constructor fills all five
 * members, and each is marked DataMember so it is serialized.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// The user and the new password sent to reset a password.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateUserPasswordInput
    {
        /// <summary>
        /// Each argument goes unchanged to its property in the order mail, password, first name,
        /// last name, language. None is checked for null or blank.
        /// </summary>
        public UpdateUserPasswordInput(string mail, string password, string firstName, string lastName, string language)
        {
            Mail = mail;
            Password = password;
            FirstName = firstName;
            LastName = lastName;
            Language = language;
        }

        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Language { get; set; }
    }
}
