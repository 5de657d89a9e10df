/*
 * Stored record of a company's payment free trial: owner ids, email and state flags, key
 * timestamps, the user's language and a list of event strings. The JSON property names give the
 * stored field names. The deserialization hook keeps Events non-null, so callers can add to it
 * without checking.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentFreeTrial
    {
        [DataMember]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "adminId")]
        public string AdminId { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "isExpirationEmailSent")]
        public bool IsExpirationEmailSent { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "isReminderEmailSent")]
        public bool IsReminderEmailSent { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "isRestricted")]
        public bool IsRestricted { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "isActivated")]
        public bool IsActivated { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "isOptedOut")]
        public bool IsOptedOut { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "freeTrialStartDate")]
        public DateTime FreeTrialStartDate { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "activatedAt")]
        public DateTime ActivatedAt { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "userLanguage")]
        public string UserLanguage { get; set; }

        [DataMember]
        [JsonProperty(PropertyName = "events")]
        public List<string> Events { get; set; } = new List<string>();


        public PaymentFreeTrial()
        { }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Without this line, deserializers that skip constructors and initializers, such as
            // the data contract serializer, would leave Events null, and so would input that
            // carries a null events value.
            Events = Events ?? new List<string>();
        }
        /// <summary>
        /// Id holds the company id, not a separate trial id. Every flag starts false, and the three
        /// timestamps come from separate UtcNow reads, so they can differ by a few ticks.
        /// ActivatedAt and UserLanguage are left at their defaults.
        /// </summary>
        public PaymentFreeTrial(Guid companyId, Guid adminId)
        {
            Id = companyId.ToString();
            AdminId = adminId.ToString();
            IsExpirationEmailSent = false;
            IsReminderEmailSent = false;
            IsActivated = false;
            IsRestricted = false;
            IsOptedOut = false;
            CreatedAt = DateTime.UtcNow;
            UpdatedAt = DateTime.UtcNow;
            FreeTrialStartDate = DateTime.UtcNow;
        }
    }
}
