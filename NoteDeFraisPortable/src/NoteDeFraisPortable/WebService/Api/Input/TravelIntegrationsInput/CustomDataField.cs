using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    /// <summary>
    /// Extra key/value data sent by the partner, with the label given in English and in French as
    /// well as in its raw form.
    /// </summary>
    [DataContract(Namespace = "")]
    public class CustomDataField : ICustomDataField
    {
        /// <summary>
        /// External identifier of the custom data field.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Description("External identifier of the custom data field.")]
        public string Id { get; set; }

        /// <summary>
        /// Label of the custom data field.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Description("Label of the custom data field.")]
        public string Label { get; set; }

        /// <summary>
        /// Value of the custom data field.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Description("Value of the custom data field.")]
        public string Value { get; set; }

        /// <summary>
        /// Label of the custom data field in English.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Description("Label of the custom data field in English.")]
        public string ENLabel { get; set; }

        /// <summary>
        /// Label of the custom data field in French.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Description("Label of the custom data field in French.")]
        public string FRLabel { get; set; }
    }
}
