namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Return the MissionOrder.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionOrderResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissionOrderResponse"/> class.
        /// </summary>
        /// <param name="id">The Unique identifer of the mission order.</param>
        /// <param name="name">The name of the mission order.</param>
        public MissionOrderResponse(Guid id, string name)
        {
            // The name is stored as given and may be null.
            this.Id = id;
            // Only JsonProperty is used here, not DataMember, so the DataContract serializer
            // ignores these two properties.
            this.Name = name;
        }

        /// <summary>
        /// Gets or sets the Mission Order unique key.
        /// </summary>
        [JsonProperty]
        [Description("Unique identifer of the mission order.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Mission Order Name.
        /// </summary>
        [JsonProperty]
        [Description("Name of the mission order.")]
        public string Name { get; set; }
    }
}
