using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the one-click sign-up page sends to finish a sign-up started with a social login.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OneClickSignUpForm
    {
        [DataMember]
        public string MailAddress { get; set; }

        [DataMember]
        public string UserOriginID { get; set; }

        [DataMember]
        public string BentoId { get; set; }

        [DataMember]
        public string Locale { get; set; }

        /// <summary>
        /// The id of this installation of the app.
        /// </summary>
        [DataMember]
        public string GuestSoftwareId { get; set; }

        [DataMember]
        public SignupSource Source { get; set; }

        [DataMember]
        public string Surname { get; set; }

        [DataMember]
        public string GivenName { get; set; }

        /// <summary>
        /// Sent on a first login only, empty otherwise.
        /// </summary>
        [DataMember]
        public string DeviceLanguage { get; set; }
    }
}
