/*
 * Service response that extends BaseResponse with a serialized OfferEndDate for mobile payments.
 */
using System;
using Bratera.Service;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class MobilePaymentResponse : BaseResponse
	{
		public MobilePaymentResponse() : base()
		{
		}

		[DataMember]
		public DateTime OfferEndDate { get; set; }
	}
}
