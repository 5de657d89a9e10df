/*
 * Holds a user id with a phone number. The parameterless constructor leaves both unset, and the
 * other constructor sets both.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class UserInformations
    {
        public UserInformations()
        {
        }

        public UserInformations(Guid userId, string phoneNumber)
        {
            UserId = userId;
            UserPhoneNumber = phoneNumber;
        }

        public Guid UserId { get; set; }
        public string UserPhoneNumber { get; set; }
    }
}
