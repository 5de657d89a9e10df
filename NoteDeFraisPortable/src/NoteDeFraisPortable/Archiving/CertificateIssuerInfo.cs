namespace NoteDeFraisPortable.Archiving
{
    using NoteDeFraisPortable.Helpers;
    using System.Runtime.Serialization;

    /// <summary>
    /// Simple serializable object that contains the certificate's issuer main values.
    /// </summary>
    public class CertificateIssuerInfo
    {
        /// <summary>
        /// Stores the four issuer values as given, with no null or format check.
        /// </summary>
        public CertificateIssuerInfo(string commonName, string country, string organization, string organizationalUnit)
        {
            CommonName = commonName;
            Country = country;
            Organization = organization;
            OrganizationalUnit = organizationalUnit;
        }

        /// <summary>
        /// The certificate's issuer's common name.
        /// </summary>
        [DataMember]
        public string CommonName { get; set; }

        /// <summary>
        /// The certificate's issuer's country.
        /// </summary>
        [DataMember]
        public string Country { get; set; }

        /// <summary>
        /// The certificate's issuer's organization.
        /// </summary>
        [DataMember]
        public string Organization { get; set; }

        /// <summary>
        /// The certificate's issuer's organizational unit.
        /// </summary>
        [DataMember]
        public string OrganizationalUnit { get; set; }


        /// <summary>
        /// Equal exactly when both serialize to the same form, so only serialized members count.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or any non-issuer object is never equal; subclasses still reach the serialized
            // comparison.
            if (obj == null || !(obj is CertificateIssuerInfo))
                return false;
            return SerializationHelpers.EquateWithSerialization(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
