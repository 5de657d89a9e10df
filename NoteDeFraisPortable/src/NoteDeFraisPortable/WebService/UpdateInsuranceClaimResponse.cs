/*
 * Response that adds an insurance claim to the result code and message of BaseResponse. The
 * parameterless constructor is marked for Json.NET deserialization, and the other one fills the
 * base fields and the claim.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
	[DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateInsuranceClaimResponse : BaseResponse
	{
		#region Properties

		[DataMember]
		public InsuranceClaim InsuranceClaim { get; set; }

		#endregion

		#region Constructors

		[JsonConstructor]
		public UpdateInsuranceClaimResponse() : base()
		{
		}

		/// <summary>
		/// The claim defaults to null, for results that have no claim to return.
		/// </summary>
		public UpdateInsuranceClaimResponse(ResultCodeEnum code, string message, InsuranceClaim insuranceClaim = null) : base(code, message)
		{
			InsuranceClaim = insuranceClaim;
		}

		#endregion
	}
}
