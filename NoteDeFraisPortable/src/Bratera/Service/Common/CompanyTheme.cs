/*
 * Carries a company's logo, mobile logo id and primary color as a data contract. Equals returns
 * false for null or any non-CompanyTheme object, and otherwise leaves the comparison to
 * SerializationHelpers.EquateWithSerialization. The two-argument constructor leaves MobileLogoId
 * unset.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyTheme
    {
        public CompanyTheme()
        { }

        public CompanyTheme(string logo, string primaryColor)
        {
            Logo = logo;
            PrimaryColor = primaryColor;
        }

        [DataMember]
        public string Logo { get; set; }

        [DataMember]
        public string MobileLogoId { get; set; }

        [DataMember]
        public string PrimaryColor { get; set; }

        public override bool Equals(object obj)
        {
            return obj is CompanyTheme && NoteDeFraisPortable.Helpers.SerializationHelpers.EquateWithSerialization(this, obj);
        }
    }
}
