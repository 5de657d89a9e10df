/*
 * Holds a collector provider record that is stored through SQLite and exchanged as a data
 * contract. It carries an id, provider id, name, colour and three flags, plus two JSON strings.
 * The computed Fields and Capabilities properties decode those strings into lists on every read.
 * The stored and serialized form is always the raw string, so changing a decoded list has no
 * effect until FieldsStr or CapabilitiesStr is reassigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.InvoicesCollector;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using SQLite.Net.Attributes;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CollectorProvider :  IWithId, IPersistentObject, IWithLastChangedBy
    {
        public CollectorProvider()
        {
            // Both parameterized constructors chain here through this(), so each instance built in
            // code gets a UTC creation stamp before its other values are set.
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// This overload never assigns FieldsStr, so it stays null and Fields returns null for such
        /// instances.
        /// </summary>
        public CollectorProvider(Guid id, string providerId, string name, string color, string capabilitiesStr, bool isHidden, bool isCharged, bool isRecommended) : this()
        {
            Id = id;
            Provider_Id = providerId;
            Name = name;
            Color = color;
            CapabilitiesStr = capabilitiesStr;
            IsHidden = isHidden;
            IsCharged = isCharged;
            IsRecommended = isRecommended;
        }

        public CollectorProvider(Guid id, string providerId, string name, string color, string capabilitiesStr, string fieldsStr, bool isHidden, bool isCharged, bool isRecommended) : this()
        {
            Id = id;
            Provider_Id = providerId;
            Name = name;
            Color = color;
            CapabilitiesStr = capabilitiesStr;
            FieldsStr = fieldsStr;
            IsHidden = isHidden;
            IsCharged = isCharged;
            IsRecommended = isRecommended;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public DateTime? CreationDate { get; set; }

        [DataMember]
        public string Provider_Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Color { get; set; }

        /// <summary>
        /// JSON text of a List&lt;CollectorField&gt;, decoded by Fields.
        /// </summary>
        [DataMember]
        public string FieldsStr { get; set; }

        /// <summary>
        /// JSON text of a List&lt;string&gt;, decoded by Capabilities.
        /// </summary>
        [DataMember]
        public string CapabilitiesStr { get; set; }

        [DataMember]
        public bool IsHidden { get; set; }

        [DataMember]
        public bool IsCharged { get; set; }

        [DataMember]
        public bool IsRecommended { get; set; }


        /// <summary>
        /// Ignore keeps it out of the SQLite mapping and IgnoreDataMember keeps it out of the
        /// contract, so only FieldsStr is persisted or sent.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public List<CollectorField> Fields
        {
            get
            {
                // Null, empty or whitespace text yields null rather than an empty list, so callers
                // must null-check.
                if (string.IsNullOrWhiteSpace(FieldsStr))
                    return null;

                return SerializationHelpers.FromSerializedString<List<CollectorField>>(FieldsStr,SerializationType.Json); ;
            }
        }

        [Ignore]
        [IgnoreDataMember]
        public List<string> Capabilities
        {
            get
            {
                // Same rule as Fields: blank text gives null, not an empty list.
                if (string.IsNullOrWhiteSpace(CapabilitiesStr))
                    return null;

                return SerializationHelpers.FromSerializedString<List<string>>(CapabilitiesStr, SerializationType.Json);
            }
        }

    }
}
