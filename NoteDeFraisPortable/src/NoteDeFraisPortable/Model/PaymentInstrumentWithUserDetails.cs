/*
 * Pairs a payment instrument with the Guid of its user. The tuple constructor keeps Item1 and only
 * Item2's Id, so a null tuple or null Item2 throws. The parameterless constructor is the one
 * Json.NET uses.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentWithUserDetails
    {
        [JsonConstructor]
        public PaymentInstrumentWithUserDetails()
        {

        }

        public PaymentInstrumentWithUserDetails(System.Tuple<PaymentInstrument, User> paymentWithUserId)
        {
            PaymentInstrument = paymentWithUserId.Item1;
            UserId = paymentWithUserId.Item2.Id;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public PaymentInstrument PaymentInstrument { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, a Guid.Empty UserId is left out of serialized output, as
        /// is a null PaymentInstrument.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid UserId { get; set; }
    }
}
