using System.Runtime.Serialization;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Tells whether a travel is within the company's travel policy and, when it is not, gives the
    /// reason.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TravelPolicyDetailsInput
    {
        /// <summary>
        /// No parameterless constructor is declared; IsInPolicy is a plain bool, so an absent value
        /// reads as false.
        /// </summary>
        public TravelPolicyDetailsInput(bool isInPolicy, string reasonDescription)
        {
            IsInPolicy = isInPolicy;
            ReasonDescription = reasonDescription;
        }

        /// <summary>
        /// Specifies whether this travel is within the policy of the company or not.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Specifies whether this travel is within the policy of the company or not.")]
        public bool IsInPolicy { get; set; }

        /// <summary>
        /// If IsInPolicy = false, this field specifies the reason of the travel.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("If IsInPolicy = false, this field specifies the reason of the travel.")]
        public string ReasonDescription { get; set; }
    }
}
