/*
 * Names the social sign-in providers by stored DataContract values 0 to 2.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.SocialSSO
{
    /// <summary>
    /// Explicit values are stored; keep them fixed.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum SocialSSoProviderType
    {
        [EnumMember]
        Apple = 0,

        [EnumMember]
        Google = 1,

        [EnumMember]
        LinkedIn = 2,
        /// <summary>
        /// The uppercase aliases reuse those values, so GOOGLE equals Google.
        /// </summary>
        APPLE = Apple,
        GOOGLE = Google,
        LINKEDIN = LinkedIn,
    }
}
