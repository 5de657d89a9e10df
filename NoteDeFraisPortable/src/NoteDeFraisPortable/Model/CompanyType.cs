using System.Runtime.Serialization;
using Bratera.Service.Common.Model;
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Numeric values cross the data contract, so they must stay stable; Individual is 9 and
    /// Bugbash keeps 3 for stored companies.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CompanyType
    {
        [EnumMember]
        OneManCompany = 0,
        [EnumMember]
        Entreprise = 1,
        [EnumMember]
        Corporate = 2,
        [EnumMember]
        Individual = 9,
        // Bugbash type is not visible for company registration anymore but still used in existing companies
        [OpenApiIgnoreEnum]
        [EnumMember]
        Bugbash = 3,
        [EnumMember]
        Trial = 10,
    }
}
