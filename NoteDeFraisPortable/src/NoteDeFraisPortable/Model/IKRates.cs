/*
 * Models a company's mileage rate set, identified by Id and a reference, whose rates are kept as a
 * serialized string of mileage configurations. The constructors chain into one another to fill
 * different subsets of fields. GetMileageConfigurations and SetMileageConfigurations convert
 * between that string and a list of MileagesConfiguration. IKRatesHistory adds a start and end
 * time to the same fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class IKRates : IWithId, IPersistentObject, IWithCompanyId, IWithLastChangedBy
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public Guid Company_Id { get; set; }

		[DataMember]
		public string Reference { get; set; }

		[DataMember]
		public string MileageConfigurationsStr { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public ElementType? ElementType { get; set; }

		/// <summary>
		/// With EmitDefaultValue = false, an inactive set is serialized without this member and
		/// reads back as false.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool IsActive { get; set; }

		[DataMember]
		public CumulTypes CumulType { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool DoCumulateByIkrate { get; set; }

		public IKRates(Guid id, string reference, string mileageConfigurationsStr, Guid companyId, bool isActive, CumulTypes cumulType )
			: this(id, reference, mileageConfigurationsStr, isActive, cumulType)
		{
			Company_Id = companyId;	
		}

		public IKRates(Guid id, string reference, Guid companyId)
			: this(id, reference)
		{
			Company_Id = companyId;
		}

		public IKRates(Guid id, string reference, string mileageConfigurationsStr, bool isActive, CumulTypes cumulType)
			: this(reference, mileageConfigurationsStr, isActive, cumulType)
		{
			Id = id;
		}

		/// <summary>
		/// CumulType defaults to SameRatePeriod. Every overload that takes a cumul type passes it
		/// through here, while overloads such as IKRates(reference) leave it at the enum's zero
		/// value.
		/// </summary>
		public IKRates(string reference, string mileageConfigurationsStr, bool isActive, CumulTypes cumulType = CumulTypes.SameRatePeriod)
		{
			Reference = reference;
			MileageConfigurationsStr = mileageConfigurationsStr;
			IsActive = isActive;
			CumulType = cumulType;
		}

		public IKRates(Guid id, string reference)
			: this(reference)
		{
			Id = id;
		}

		public IKRates(string reference)
		{					
			Reference = reference;
		}

		public IKRates(Guid id, string reference, ElementType? elementType, bool isActive)
			: this(id, reference)
		{
            ElementType = elementType;
            IsActive = isActive;
		}

		public IKRates() : base()
		{
		}
  
		/// <summary>
		/// Chains through the six-, five- and four-argument overloads. The four-argument one sets
		/// Reference, MileageConfigurationsStr, IsActive and CumulType. Id and then Company_Id are
		/// added on the way back, and finally Description, ElementType and DoCumulateByIkrate are
		/// set here.
		/// </summary>
		public IKRates(Guid id, Guid companyId, string reference, string mileageConfigurationsStr, string description, ElementType? elementType, bool isActive, CumulTypes cumulType, bool doCumulateByIkrate)
			: this(id, reference, mileageConfigurationsStr, companyId, isActive, cumulType)
		{
            Description = description;
            ElementType = elementType;
            DoCumulateByIkrate = doCumulateByIkrate;
        }

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

        /// <summary>
        /// Compares Id, Company_Id, Description, Reference, MileageConfigurationsStr and CumulType.
        /// IsActive, ElementType and DoCumulateByIkrate play no part. GetHashCode uses Id alone,
        /// which stays consistent because equal objects share an Id.
        /// </summary>
        public override bool Equals(object obj)
		{
            if (obj == null)
                return false;

			var b = obj as IKRates;
			if (b == null)
				return false;

			return b.Id == Id && b.Company_Id == Company_Id && b.Description == Description && b.Reference == Reference &&
				   b.MileageConfigurationsStr == MileageConfigurationsStr && b.CumulType == CumulType;
        }
        /// <summary>
        /// Copies every field that Equals compares, plus DoCumulateByIkrate, so a clone equals its
        /// source. IsActive and ElementType keep their defaults.
        /// </summary>
        public IKRates Clone()
        {
			return new IKRates
			{
				Id = Id,
				Company_Id = Company_Id,
				Description = Description,
				MileageConfigurationsStr = MileageConfigurationsStr,
				Reference = Reference,
				CumulType = CumulType,
                DoCumulateByIkrate = DoCumulateByIkrate
			};
        }

        public List<MileagesConfiguration> GetMileageConfigurations(string currency = null)
        {
            return MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr, currency, MileageConfigSourceEnum.IKRates);
        }

        /// <summary>
        /// Serializes the list, stores it in MileageConfigurationsStr and returns that same string,
        /// so later GetMileageConfigurations calls read the new value.
        /// </summary>
        public string SetMileageConfigurations(List<MileagesConfiguration> mileagesConfiguration)
        {
            return MileageConfigurationsStr = SerializationHelpers.ToSerializedString(mileagesConfiguration);
        }
    }

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class IKRatesHistory : IKRates, IWithStartTimeAndEndTime
	{
        
        public IKRatesHistory() : base()
        {
        }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
