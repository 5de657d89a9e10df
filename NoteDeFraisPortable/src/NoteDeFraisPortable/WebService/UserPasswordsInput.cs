/*
 * Request carrying the current and the new password for a password change, with a parameterless
 * constructor and one that sets both.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserPasswordsInput
    {
        public UserPasswordsInput() { }

        public UserPasswordsInput(string currentPassword, string newPassword)
        {
            CurrentPassword = currentPassword;
            NewPassword = newPassword;
        }

        [DataMember]
        public string CurrentPassword { get; set; }

        [DataMember]
        public string NewPassword { get; set; }
    }
}
