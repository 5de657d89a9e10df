/*
 * Cache entry kept in the database: a key, a cache type and a string value, scoped by an optional
 * company id and stamped with a creation time.
 */
using Bratera.Foundations.Storage;
using NoteDeFraisPortable.Model;
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Cache
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DbCacheElement : ICacheElement, IWithId, IPersistentObject
    {
        public DbCacheElement()
        {
            CreationDate = DateTime.UtcNow;
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the entry still gets a fresh Id, then
        /// replaces its UTC-now stamp with the given creationDate.
        /// </summary>
        public DbCacheElement(string key, CacheType type, string value, Guid? companyId, DateTime creationDate)
            : this()
        {
            CacheKey = key;
            CacheType = type;
            CacheValue = value;
            PartitionKey = companyId;
            CreationDate = creationDate;
        }

        [DataMember] public Guid Id { get; set; }
        [DataMember] public string CacheKey { get; set; }
        [DataMember] public CacheType CacheType { get; set; }

        [DataMember]
        public string CacheValue { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember] [NotPersisted] public Guid? PartitionKey { get; set; }

        /// <summary>
        /// Reads and writes PartitionKey, which itself carries the NotPersisted attribute.
        /// </summary>
        public Guid? Company_Id { get => PartitionKey; set => PartitionKey = value; }
    }
}
