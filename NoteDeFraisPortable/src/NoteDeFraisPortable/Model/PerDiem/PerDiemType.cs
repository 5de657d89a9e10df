using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
	/// <summary>
	/// FRPublicSector2006 is only shown in the BrateraManagement swagger group.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum PerDiemType
	{
		[EnumMember]
		Time = 0,
		[EnumMember]
		Distance = 1,
		[EnumMember]
		IEG = 2,
		[EnumMember]
		[ShowInSwagger("BrateraManagement")]
		FRPublicSector2006 = 3,
	}

	/// <summary>
	/// CalendarDay is zero, so an unset period counts by calendar day.
	/// </summary>
	public enum PerdiemCalculationPeriodType
	{
		[EnumMember]
		CalendarDay = 0,
		[EnumMember]
		TwentyFourHours = 1,
	}
}
