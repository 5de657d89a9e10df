/*
 * Links a delegated user (User_Id) to an owner (Owner_Id) with a set of rights, and also defines a
 * flat form of such a link keyed by mails and pay ids. UserDelegatedRelation is serializable, and
 * its editable fields carry export and import column attributes. Its ExternalId is backed by a
 * field that is replaced by a short form of Id whenever it is blank. IsManagementDelegation groups
 * several manager-type right flags into one test.
 */
using System;
using System.Runtime.Serialization;

using Bratera.Helpers;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Api.Interfaces;

using Bratera.Service.Common.Model.Mileages;

namespace Bratera.Service.Common.ModelExtensions
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserDelegatedRelation : IWithId, IPersistentObject, IWithUserId, IWithLastChangedBy, IDelegatedAccessInput, IWithUniqueIdentifier
    {
        /// <summary>
        /// Backing value for ExternalId. It is read and written only through GetUniqueIdentifier
        /// and SetUniqueIdentifier, which replace a blank value with a short id derived from Id.
        /// </summary>
        private string _externalId;

        public UserDelegatedRelation()
        {

        }

        public UserDelegatedRelation(Guid userId, Guid ownerId, UserRightsEnum userRight, EventSource creationSource, DateTime? startDate = default, DateTime? endDate = default, string externalId = null)
        {
            // Id must be assigned before ExternalId: a blank externalId makes the setter derive
            // the identifier from Id, and setting it earlier would derive it from Guid.Empty.
            this.Id = Guid.NewGuid();
            this.User_Id = userId;
            this.Owner_Id = ownerId;
            this.UserRights = userRight;
            this.CreationSource = creationSource;
            // Omitting startDate passes null, because default for DateTime? is null, so StartDate
            // becomes the current UTC time. An omitted endDate stays null.
            this.StartDate = startDate ?? DateTime.UtcNow;
            this.EndDate = endDate;
            this.ExternalId = externalId;
        }

        #region Properties
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        [UniqueIdentifier]
        [ExportableProperty("Integration.Project.ExternalId", 0, false, PlatformTypes.Backend | PlatformTypes.Web)]
        [ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Project.ExternalId", new[] { "ExternalId" }, DescriptionKey = "GenExport.DelegatedUser.ExternalId.Description")]
        public string ExternalId
        {
            // Reading goes through GetUniqueIdentifier, which can assign the backing field as a
            // side effect.
            get => GetUniqueIdentifier();
            set => SetUniqueIdentifier(value);
        }

        [DataMember]
        public Guid User_Id { get; set; }

        [DataMember]
        public Guid Owner_Id { get; set; }

        [DataMember]
        [ColumnSettings(ImportColumnType.Enum, false, false, "-", typeof(UserRightsEnum), PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.UserRights", new[] { "DelegationAccessType" }, DescriptionKey = "GenExport.DelegatedUser.UserRights.Description")]
        [ExportableProperty("GenExport.DelegatedUser.UserRights", 5, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public UserRightsEnum UserRights { get; set; }

        [DataMember]
        public EventSource CreationSource { get; set; }

        /// <summary>
        /// Declared as bool? so that a missing value (null) stays distinct from an explicit false.
        /// </summary>
        [NotPersisted]
        [DataMember]
        [ExportableProperty("GenExport.DelegatedUser.ShouldDelete", 6, false, PlatformTypes.Backend | PlatformTypes.Web)]
        [ColumnSettings(ImportColumnType.Boolean, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.ShouldDelete", new[] { "ShouldDelete" }, DescriptionKey = "GenExport.DelegatedUser.ShouldDelete.svc.Description")]
        public bool? ShouldDelete { get; set; }

        [DataMember]
        [ExportableProperty("GenExport.DelegatedUser.StartDate", 7, false, PlatformTypes.Backend | PlatformTypes.Web)]
        [ColumnSettings(ImportColumnType.DateTime, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.StartDate", new[] { "StartDate" }, DescriptionKey = "GenExport.DelegatedUser.StartDate.Description")]
        public DateTime? StartDate { get; set; }

        [DataMember]
        [ExportableProperty("GenExport.DelegatedUser.EndDate", 8, false, PlatformTypes.Backend | PlatformTypes.Web)]
        [ColumnSettings(ImportColumnType.DateTime, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.EndDate", new[] { "EndDate" }, DescriptionKey = "GenExport.DelegatedUser.EndDate.Description")]
        public DateTime? EndDate { get; set; }

        #endregion

        public string GetUniqueIdentifier()
        {
            // Re-running the setter on the stored value fills it on the first read if it is still
            // null or whitespace. After that it is no longer blank, so it stays tied to the Id
            // present at that moment, and later changes to Id do not alter it.
            SetUniqueIdentifier(_externalId);
            return _externalId;
        }

        /// <summary>
        /// Any non-blank value is stored as given. Null, empty or whitespace-only text is replaced
        /// by Helpers.Helpers.GetShortId(Id).
        /// </summary>
        public void SetUniqueIdentifier(string externalId) => _externalId = string.IsNullOrWhiteSpace(externalId) ? Helpers.Helpers.GetShortId(Id) : externalId;

        public bool IsManagementDelegation()
        {
            // True if any one of the five manager-type flags is set. For example, Manager alone,
            // or VehicleAsManager combined with other rights, gives true, while a value with none
            // of the five gives false.
            return UserRights.HasFlag(UserRightsEnum.Manager)
                   || UserRights.HasFlag(UserRightsEnum.MissionOrderAsManager)
                   || UserRights.HasFlag(UserRightsEnum.AdvanceAsManager)
                   || UserRights.HasFlag(UserRightsEnum.VirtualCardAsManager)
                   || UserRights.HasFlag(UserRightsEnum.VehicleAsManager);
        }
    }

    /// <summary>
    /// Flat form of a delegation that names the owner and the delegated user by mail and pay id
    /// strings instead of by Guid. It has no parameterless constructor, so every value must be
    /// supplied through the constructor below.
    /// </summary>
    public class UserDelegatedRelationForImport
    {
        public UserDelegatedRelationForImport(string delegatedToMail,
            string delegatedToPayId,
            string ownerMail,
            string ownerPayId,
            UserRightsEnum userRight,
            string delegatedHeaderMail = null)
        {
            this.DelegatedToMail = delegatedToMail;
            this.DelegatedToPayId = delegatedToPayId;
            this.OwnerMail = ownerMail;
            this.OwnerPayId = ownerPayId;
            this.UserRights = userRight;
            // DelegatedHeaderMail is optional and stays null when it is not given.
            this.DelegatedHeaderMail = delegatedHeaderMail;
        }

        [DataMember]
        public string DelegatedToMail { get; set; }

        [DataMember]
        public string DelegatedToPayId { get; set; }

        [DataMember]
        public string OwnerMail { get; set; }

        [DataMember]
        public string OwnerPayId { get; set; }

        [DataMember]
        public UserRightsEnum UserRights { get; set; }

        [DataMember]
        public string DelegatedHeaderMail { get; set; }
    }
}
