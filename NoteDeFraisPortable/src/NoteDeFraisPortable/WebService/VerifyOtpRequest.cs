/*
 * Request to verify a one-time code, carrying the code, an authorization token and a language.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VerifyOtpRequest
    {
        /// <summary>
        /// These are public fields, not properties; DataMember serializes them the same way.
        /// </summary>
        [DataMember]
        public string MfaCode;

        [DataMember]
        public string AuthorizationToken;

        [DataMember]
        public string Language;

        /// <summary>
        /// The only constructor, so every instance starts with all three values supplied by the
        /// caller, even if some are null.
        /// </summary>
        public VerifyOtpRequest(string mfaCode, string authorizationToken, string language)
        {
            MfaCode = mfaCode;
            AuthorizationToken = authorizationToken;
            Language = language;
        }
    }
}
