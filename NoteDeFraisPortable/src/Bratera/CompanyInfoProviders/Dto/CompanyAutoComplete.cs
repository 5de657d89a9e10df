using System.Runtime.Serialization;

namespace Bratera.CompanyInfoProviders.Dto
{
    /// <summary>
    /// One company found by a source for auto-complete.
    /// </summary>
    public class CompanyAutoComplete
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string CompanyInfoProviderName { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string VatNumber { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string PostalCode { get; set; }
        [DataMember]
        public string SocialReason { get; set; }
    }

    /// <summary>
    /// One company's full record, as a source returns it.
    /// </summary>
    public class CompanyInfo
    {
    }

    /// <summary>
    /// What is known of a company when asking a source to complete an auto-complete search.
    /// </summary>
    public class CompanyAutoCompleteInputDetails
    {
    }

    /// <summary>
    /// What is known of a company when asking a source for its full record.
    /// </summary>
    public class CompanyInputDetails
    {
    }
}
