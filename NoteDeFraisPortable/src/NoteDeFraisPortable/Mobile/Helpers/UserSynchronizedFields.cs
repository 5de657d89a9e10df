/*
 * Lists six user fields, FirstName at 0 and the rest numbered 1 to 5.
 */
namespace NoteDeFraisPortable.Mobile.Helpers
{
    public enum UserSynchronizedFields
    {
        FirstName = 0,
        LastName,
        ZipCode,
        Address,
        PhoneNumber,
        FaxNumber
    }
}
