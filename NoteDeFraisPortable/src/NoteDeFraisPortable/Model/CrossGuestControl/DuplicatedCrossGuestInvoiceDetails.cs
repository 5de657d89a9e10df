/*
 * Pairs a user name with a CrossGuestDuplicatesUserType. The only constructor requires and sets
 * both values.
 */
namespace NoteDeFraisPortable.Model.CrossGuestControl
{
    public class DuplicatedCrossGuestInvoiceDetails
    {
        public DuplicatedCrossGuestInvoiceDetails(string userName, CrossGuestDuplicatesUserType userType)
        {
            UserName = userName;
            UserType = userType;
        }

        public string UserName { get; set; }

        public CrossGuestDuplicatesUserType UserType { get; set; }
    }
}
