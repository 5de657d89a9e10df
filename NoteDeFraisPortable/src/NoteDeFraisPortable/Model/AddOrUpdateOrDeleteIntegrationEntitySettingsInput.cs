/*
 * Bundles one batch request over integration entity settings of type T: a list of items to add or
 * update, and a list of ids whose settings are to be deleted.
 */
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateOrDeleteIntegrationEntitySettingsInput<T>
        where T : class
    {
        [DataMember]
        public List<T> IntegrationEntitySettingsToAddOrUpdate { get; set; }

        [DataMember]
        public List<Guid> IntegrationEntitySettingsIdsToDelete { get; set; }
    }
}
