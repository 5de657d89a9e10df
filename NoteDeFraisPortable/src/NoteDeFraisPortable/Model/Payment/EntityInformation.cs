/*
 * Plain holder of a person's name, phone and optional birth date.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    /// <summary>
    ///     Information about an entity with his legal representative
    /// </summary>
    public class EntityInformation
    {
        /// <summary>
        /// Its only constructor requires all four values. No parameterless constructor exists.
        /// </summary>
        public EntityInformation(string firstName,
                                 string lastName,
                                 string phoneNumber,
                                 DateTime? birthDate)
        {
            FirstName = firstName;
            LastName = lastName;
            PhoneNumber = phoneNumber;
            BirthDate = birthDate;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime? BirthDate { get; set; }
    }
}
