/*
 * Request payload that carries a payment instrument to update together with the optional id of the
 * user it concerns; the parameterless constructor leaves both null for serializers.
 */
using System;
using System.Runtime.Serialization;

using Bratera.Foundations.Globalization;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common.ModelExtensions;

using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Integrations.Imports;


namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateProPaymentInstrumentInput
    {
        public UpdateProPaymentInstrumentInput()
        {
        }

        public UpdateProPaymentInstrumentInput(PaymentInstrument paymentInstrument, Guid? userId)
        {
            PaymentInstrument = paymentInstrument;
            UserId = userId;
        }

        [DataMember]
        public PaymentInstrument PaymentInstrument { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }
    }
}
