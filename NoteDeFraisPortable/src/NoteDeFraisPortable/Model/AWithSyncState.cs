using System;
using System.Runtime.Serialization;

using Bratera.Service.Common;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Integrations.Imports;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public abstract class AWithSyncState : IWithSyncState
    {
        #region Constructor
        /// <summary>
        /// Every new instance gets a fresh Id; deserialization or a database load then replaces it
        /// with the stored value.
        /// </summary>
        protected AWithSyncState() : base()
        {
            Id = Guid.NewGuid();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Id is the SQLite primary key, and equality and hashing are based on it.
        /// </summary>
        [PrimaryKey]
        [DataMember]
        [ColumnSettings(ImportColumnType.Guid, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.Id", new[] { "Id" })]
        [ExportableProperty("Integration.Object.Id", 1, platform: PlatformTypes.Backend)]
        public Guid Id { get; set; }

        /// <summary>
        /// Is changed each time the object is updated, useful for knowing when the object was last modified
        /// </summary>
        [Ignore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public long SyncVersion { get; set; }

        /// <summary>
        /// Is never changed, this is the initial SyncVersion of the object 
        ///  (the SyncVersion of the object when it was added to the Database for the first time)
        /// </summary>
        [Ignore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public long CreationVersion { get; set; }
        #endregion

        #region IWithSyncState
        [DataMember]
        public SyncState SyncState
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Two instances are equal when their Ids match, even if they are different subclasses or
        /// other fields differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            AWithSyncState item = obj as AWithSyncState;

            if (item == null)
            {
                return false;
            }

            return item.Id == Id;
        }

        /// <summary>
        /// Hashing on Id matches Equals; changing Id while the object is in a hashed collection
        /// will make it impossible to find.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
