/*
 * Holds two serializable shapes: a subscription record whose JSON uses snake_case keys, and a
 * filter for searching a partner's users by name or email and by group tag. Both are plain
 * property bags with no behavior.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Acr.UserDialogs;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.ModelExtensions;
using Newtonsoft.Json;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserCollectorSubscription
    {
        public UserCollectorSubscription()
        {
        }

        /// <summary>
        /// Ids here are ints, unlike the Guid ids used by the other model types.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("id_connection")]
        public int? ConnectionId { get; set; }

        [JsonProperty("id_user")]
        public int? UserId { get; set; }

        [JsonProperty("id_source")]
        public int? SourceId { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("subscriber")]
        public string Subscriber { get; set; }

        /// <summary>
        /// Dates are nullable so null JSON values deserialize cleanly; a non-null Deleted or
        /// Disabled holds a timestamp rather than a flag.
        /// </summary>
        [JsonProperty("validity")]
        public DateTime? Validity { get; set; }
        
        [JsonProperty("renewdate")]
        public DateTime? Renewdate { get; set; }

        [JsonProperty("last_update")]
        public DateTime? LastUpdate { get; set; }

        [JsonProperty("deleted")]
        public DateTime? Deleted { get; set; }

        [JsonProperty("disabled")]
        public DateTime? Disabled { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UsersPartnerFilters
    {
        /// <summary>
        /// Both criteria default to null; the group tag is given as a TagFilters object rather than
        /// a single id.
        /// </summary>
        public UsersPartnerFilters(TagFilters groupTag = null, string nameOrEmail = null)
        {
            NameOrEmail = nameOrEmail;
            GroupTag = groupTag;
        }

        [DataMember]
        public string NameOrEmail { get; set; }
        [DataMember]
        public TagFilters GroupTag { get; set; }
    }
}
