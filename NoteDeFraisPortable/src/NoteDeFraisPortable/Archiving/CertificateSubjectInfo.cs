namespace NoteDeFraisPortable.Archiving
{
    using NoteDeFraisPortable.Helpers;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class defining some of the information inside a certificate's subject
    /// </summary>
    public class CertificateSubjectInfo
    {

        /// <summary>
        /// Stores each argument as given; nothing is checked, so any field may be null or empty.
        /// </summary>
        public CertificateSubjectInfo(string commonName, string country, string state, string locality, string organization, string email)
        {
            CommonName = commonName;
            Country = country;
            State = state;
            Locality = locality;
            Organization = organization;
            Email = email;
        }

        /// <summary>
        /// The certificate's subject common name.
        /// </summary>
        [DataMember]
        public string CommonName { get; set; }

        /// <summary>
        /// The certificate's subject's country.
        /// </summary>
        [DataMember]
        public string Country { get; set; }

        /// <summary>
        /// The certificate's subject's state.
        /// </summary>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// The certificate's subject's locality.
        /// </summary>
        [DataMember]
        public string Locality { get; set; }

        /// <summary>
        /// The certificate's subject's organization.
        /// </summary>
        [DataMember]
        public string Organization { get; set; }

        /// <summary>
        /// The certificate's subject's email.
        /// </summary>
        [DataMember]
        public string Email { get; set; }


        /// <summary>
        /// Equality is by value: two instances match when their serialized forms match, so members
        /// left out of serialization do not count.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or another type is never equal; subclasses pass this test and are compared by
            // serialized form.
            if (obj == null || !(obj is CertificateSubjectInfo))
                return false;
            return SerializationHelpers.EquateWithSerialization(this, obj);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
