using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// Holds one sync counter per table for a company. Each counter only grows through its GetNext
	/// method, which also sets the matching updated flag.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CompanySyncVersion : IWithId, IPersistentObject, ICompanySyncVersion
   {		
      #region IPersistentObject

      /// <summary>
      /// Id
      /// </summary>
      [DataMember]
      public Guid Id { get; set; }
      #endregion

      #region IWithSyncVersion
		
		/// <summary>
		/// Categories table sync version
		/// </summary>
		[DataMember]
		public long CategoriesSyncVersion { get; set; }
		
		/// <summary>
		/// Company Config table sync version
		/// </summary>
		[DataMember]
		public long CompanyConfigSyncVersion { get; set; }		
		
		/// <summary>
		/// Rules table sync version
		/// </summary>
		[DataMember]
		public long RulesSyncVersion { get; set; }
		
		/// <summary>
		/// Used vehicles table sync version
		/// </summary>
		[DataMember]
		public long VehiclesSyncVersion { get; set; }
		
		/// <summary>
		/// Custom fields table sync version
		/// </summary>
		[DataMember]
		public long CustomFieldsSyncVersion { get; set; }
		
		/// <summary>
		/// Custom fields values table sync version
		/// </summary>
		[DataMember]
		public long CustomFieldValuesSyncVersion { get; set; }
		
		/// <summary>
		/// Contacts table sync version
		/// </summary>
		[DataMember]
		public long ContactsSyncVersion { get; set; }
		
		/// <summary>
		/// Contacts Company table sync version
		/// </summary>
		[DataMember]
		public long ContactCompaniesSyncVersion { get; set; }
		
		/// <summary>
		/// Tags table sync version
		/// </summary>
		[DataMember]
		public long TagsSyncVersion { get; set; }
		
		/// <summary>
		/// Tag Assignments table sync version
		/// </summary>
		[DataMember]
		public long TagAssignmentSyncVersion { get; set; }

		/// <summary>
		/// This counter is written even when it is zero, unlike the two optional counters below.
		/// </summary>
		[DataMember]
		public long FieldsPositionsSyncVersion { get; set; }

		/// <summary>
		/// Omitted from the payload while zero; readers then get the default of zero.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public long IkRatesAssignmentsSyncVersion { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public long AbsencesSyncVersion { get; set; }

		/// <summary>
		/// Returns true if any of the SyncVersion was updated
		/// </summary>
		[IgnoreDataMember]
		public bool Updated => CategoriesSyncVersionUpdated
                             || CompanyConfigSyncVersionUpdated
                             || RulesSyncVersionUpdated
                             || CustomFieldsSyncVersionUpdated
                             || CustomFieldValuesSyncVersionUpdated
                             || ContactsSyncVersionUpdated
                             || ContactCompaniesSyncVersionUpdated
                             || TagsSyncVersionUpdated
                             || TagAssignmentSyncVersionUpdated
                             || FieldsPositionsSyncVersionUpdated
                             || IkRatesAssignmentsSyncVersionUpdated
                             || AbsencesSyncVersionUpdated;

		/// Categories table sync version updated flag
		[IgnoreDataMember]
		internal bool CategoriesSyncVersionUpdated = false;

		/// Company Config table sync version updated flag
		[IgnoreDataMember]
		internal bool CompanyConfigSyncVersionUpdated = false;

		/// COntact Companies table sync version updated flag
		[IgnoreDataMember]
		internal bool ContactCompaniesSyncVersionUpdated = false;

		/// Contacts table sync version updated flag
		[IgnoreDataMember]
		internal bool ContactsSyncVersionUpdated = false;

		/// Custom Fields table sync version updated flag
		[IgnoreDataMember]
		internal bool CustomFieldsSyncVersionUpdated = false;

		/// Custom Fields values table sync version updated flag
		[IgnoreDataMember]
		internal bool CustomFieldValuesSyncVersionUpdated = false;

		/// Rules table sync version updated flag
		[IgnoreDataMember]
		internal bool RulesSyncVersionUpdated = false;

		/// Tag Assignments table sync version updated flag
		[IgnoreDataMember]
		internal bool TagAssignmentSyncVersionUpdated = false;

		/// Tags table sync version updated flag
		[IgnoreDataMember]
		internal bool TagsSyncVersionUpdated = false;

		/// <summary>
		/// Internal like the other flags, so only this assembly can set it. The two flags below are
		/// public properties instead.
		/// </summary>
		[IgnoreDataMember]
		internal bool AbsencesSyncVersionUpdated = false;

		/// Fields positions table sync version updated flag
		[NotPersisted]
		[IgnoreDataMember]
		public bool FieldsPositionsSyncVersionUpdated { get; set; } = false;

		/// Ik Rates Assignemnts table sync version updated flag
		[NotPersisted]
		[IgnoreDataMember]
		public bool IkRatesAssignmentsSyncVersionUpdated { get; set; } = false;

		/// <summary>
		/// Raises the counter and marks it dirty, so Updated becomes true and the new value is
		/// saved.
		/// </summary>
		public long GetNextCategoriesSyncVersion()
		{
			CategoriesSyncVersion++;
			CategoriesSyncVersionUpdated = true;
			return CategoriesSyncVersion;
		}

		public long GetNextCompanyConfigSyncVersion()
		{
			CompanyConfigSyncVersion++;
			CompanyConfigSyncVersionUpdated = true;
			return CompanyConfigSyncVersion;
		}

		public long GetNextRulesSyncVersion()
		{
			RulesSyncVersion++;
			RulesSyncVersionUpdated = true;
			return RulesSyncVersion;
		}

		public long GetNextCustomFieldsSyncVersion()
		{
			CustomFieldsSyncVersion++;
			CustomFieldsSyncVersionUpdated = true;
			return CustomFieldsSyncVersion;
		}

		public long GetNextCustomFieldValuesSyncVersion()
		{
			CustomFieldValuesSyncVersion++;
			CustomFieldValuesSyncVersionUpdated = true;
			return CustomFieldValuesSyncVersion;
		}

		public long GetNextContactsSyncVersion()
		{
			ContactsSyncVersion++;
			ContactsSyncVersionUpdated = true;
			return ContactsSyncVersion;
		}

		public long GetNextContactCompaniesSyncVersion()
		{
			ContactCompaniesSyncVersion++;
			ContactCompaniesSyncVersionUpdated = true;
			return ContactCompaniesSyncVersion;
		}

		public long GetNextTagsSyncVersion()
		{
			TagsSyncVersion++;
			TagsSyncVersionUpdated = true;
			return TagsSyncVersion;
		}

		public long GetNextTagAssingmentSyncVersion()
		{
			TagAssignmentSyncVersion++;
			TagAssignmentSyncVersionUpdated = true;
			return TagAssignmentSyncVersion;
		}

		public long GetNextFieldsPositionSyncVersion()
		{
			FieldsPositionsSyncVersion++;
			FieldsPositionsSyncVersionUpdated = true;
			return FieldsPositionsSyncVersion;
		}

		public long GetNextIkRatesAssignmentsSyncVersion()
		{
			IkRatesAssignmentsSyncVersion++;
			IkRatesAssignmentsSyncVersionUpdated = true;
			return IkRatesAssignmentsSyncVersion;
		}

		public long GetNextAbsencesSyncVersion()
		{
			AbsencesSyncVersion++;
			AbsencesSyncVersionUpdated = true;
			return AbsencesSyncVersion;
		}

		/// <summary>
		/// retourne la prochaine version de sync pour le type d'élément en question
		/// </summary>
		/// <param name="elementType"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public long GetElementNextSyncVersion(ElementType elementType)
		{
			// Project shares the custom field values counter. Company config, vehicles, field
			// positions and IK rate assignments have no case here.
			switch (elementType)
			{
				case ElementType.Category:
					return GetNextCategoriesSyncVersion();
				case ElementType.Rule:
					return GetNextRulesSyncVersion();
				case ElementType.Contact:
					return GetNextContactsSyncVersion();
				case ElementType.CompanyContact:
					return GetNextContactCompaniesSyncVersion();
				case ElementType.CustomField:
					return GetNextCustomFieldsSyncVersion();
				case ElementType.CustomFieldValue:
				case ElementType.Project:
					return GetNextCustomFieldValuesSyncVersion();
				case ElementType.Tag:
					return GetNextTagsSyncVersion();
				case ElementType.TagAssignment:
					return GetNextTagAssingmentSyncVersion();
				case ElementType.Absence:
					return GetNextAbsencesSyncVersion();
			}

			// Any element type without a matching case throws, and no counter is changed.
			throw new NotImplementedException();
		}
		#endregion
	}
}
