/*
 * Holds a guest's mail, full name, identifier and coworker flag for API responses. Id and
 * IsCoworker are nullable, so either can be left unset instead of taking a default Guid or false.
 */
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GuestResponse : IGuestPublicAPI
    {
        [DataMember]
        [Description("Mail of the guest.")]
        public string Mail { get; set; }

        [DataMember]
        [Description("Full name of the guest.")]
        public string FullName { get; set; }

        [DataMember]
        [Description("Unique identifier of the guest.")]
        public Guid? Id { get; set; }

        [DataMember]
        [Description("Specifies if the guest is coworker or not.")]
        public bool? IsCoworker { get; set; }

        /// <summary>
        /// Empty constructor; every value is assigned through the properties afterwards.
        /// </summary>
        public GuestResponse() { }

    }
}
