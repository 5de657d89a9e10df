/*
 * Defines two result contracts keyed by a file Guid with an optional external id: one holds three
 * invoice inspection results, the other the SignatureInfo of an archived file. Both constructors
 * only copy their arguments into properties.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Archiving
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class InspectExpenseFeaturesResult
	{
		/// <summary>
		/// The three inspection results are strings rather than booleans and are stored exactly as
		/// given.
		/// </summary>
		public InspectExpenseFeaturesResult(System.Guid fileId, string isLowQuality, string isForged, string isNotInvoice, string externalId = null)
		{
			FileId = fileId;

			IsLowQuality = isLowQuality;
			IsForged = isForged;
			IsNotInvoice = isNotInvoice;

			ExternalId = externalId;
		}

		[DataMember]
		public System.Guid FileId { get; set; }

		[DataMember]
		public string IsLowQuality { get; set; }

		[DataMember]
		public string IsForged { get; set; }

		[DataMember]
		public string IsNotInvoice { get; set; }

		[DataMember]
		public string ExternalId { get; set; }
	}

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class PublicApiArchivingResult
	{
		public PublicApiArchivingResult(System.Guid fileId, SignatureInfo signatureInfo, string externalId = null)
		{
			FileId = fileId;
			SignatureInfo = signatureInfo;

			ExternalId = externalId;
		}

		[DataMember]
		public System.Guid FileId { get; set; }

		[DataMember]
		public SignatureInfo SignatureInfo { get; set; }

		[DataMember]
		public string ExternalId { get; set; }
	}
}
