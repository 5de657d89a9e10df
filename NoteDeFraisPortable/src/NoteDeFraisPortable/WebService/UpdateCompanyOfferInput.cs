/*
 * Request payload that carries the id of the object to update and the offer type it should move
 * to.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateCompanyOfferInput: IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public OfferType NewOffer { get; set; }
    }
}
