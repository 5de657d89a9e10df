/*
 * Carries the two optional criteria for fetching contacts with their contact company, serialized
 * under the shared data contract namespace; the constructor fills both.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Filters used to retrieve contacts with their contact company
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactAndCompanyContactFilters
    {
        /// <summary>
        /// Both parameters default to null, so a call without arguments leaves both criteria unset.
        /// </summary>
        public ContactAndCompanyContactFilters(string nameStrOrMail = null, bool? hasCompany = null)
        {
            NameStrOrMail = nameStrOrMail;
            HasCompany = hasCompany;
        }

        [DataMember(IsRequired = false)]
        public string NameStrOrMail { get; set; }

        /// <summary>
        /// Nullable, so it can be true, false or left unset.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? HasCompany { get; set; }
    }
}
