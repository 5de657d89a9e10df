/*
 * Search criteria for insurance claims. They extend DateFilters with optional title text, state,
 * vehicle, mission order, user and has-file conditions. Every criterion is nullable and defaults
 * to null, and each is an optional contract member. The start and end dates go straight to the
 * base constructor.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class InsuranceClaimFilters : DateFilters
	{
		/// <summary>
		/// vehicleId comes before missionOrderId in the parameters, though the assignments run the
		/// other way. Positional callers must follow the parameter order shown.
		/// </summary>
		public InsuranceClaimFilters(
			string titleSubstring = null,
			InsuranceClaimStateEnum? insuranceClaimState = null,
			Guid? vehicleId = null,
			Guid? missionOrderId = null,
			Guid? userId = null,
			bool? hasFile = null,
			DateTime? startDate = null,
			DateTime? endDate = null) : base(startDate, endDate)
		{
			TitleSubString = titleSubstring;
			InsuranceClaimState = insuranceClaimState;
			MissionOrderId = missionOrderId;
			VehicleId = vehicleId;
			UserId = userId;
			HasFile = hasFile;
		}

		[DataMember(IsRequired = false)] public string TitleSubString { get; set; }
		[DataMember(IsRequired = false)] public InsuranceClaimStateEnum? InsuranceClaimState { get; set; }
		[DataMember(IsRequired = false)] public Guid? MissionOrderId { get; set; }
		[DataMember(IsRequired = false)] public Guid? VehicleId { get; set; }
		[DataMember(IsRequired = false)] public Guid? UserId { get; set; }
		[DataMember(IsRequired = false)] public bool? HasFile { get; set; }
	}
}
