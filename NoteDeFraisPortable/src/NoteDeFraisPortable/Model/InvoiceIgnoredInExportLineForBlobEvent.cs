/*
 * One flattened line describing an invoice left out of an export. It combines the mission's id,
 * short id and owner with the invoice's id, name and reason message taken from an
 * InvoiceIgnoredInExport. Every member is a data contract member.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;


namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class InvoiceIgnoredInExportLineForBlobEvent
	{
		/// <summary>
		/// No constructor sets this, so it stays null unless assigned separately.
		/// </summary>
		[DataMember] public string MissionReasonMessage { get; set; } = null;

		public InvoiceIgnoredInExportLineForBlobEvent() { }

		/// <summary>
		/// invoiceIgnoredInExport is dereferenced, so null throws. The owner fields may stay null.
		/// </summary>
		public InvoiceIgnoredInExportLineForBlobEvent(Guid missionId, InvoiceIgnoredInExport invoiceIgnoredInExport, string missionIdShort, string ownerPayId = null, string ownerFullName = null)
		{
			MissionId = missionId;
			MissionIdShort = missionIdShort;
			OwnerPayId = ownerPayId;
			OwnerFullName = ownerFullName;
			InvoiceId = invoiceIgnoredInExport.InvoiceId;
			Name = invoiceIgnoredInExport.Name;
			InvoiceReasonMessage = invoiceIgnoredInExport.ReasonMessage;
		}

		[DataMember] public Guid MissionId { get; set; }
		[DataMember] public string MissionIdShort { get; set; }
		[DataMember] public string OwnerPayId { get; set; }
		[DataMember] public string OwnerFullName { get; set; }

		[DataMember] public Guid InvoiceId { get; set; }
		[DataMember] public string Name { get; set; }
		[DataMember] public string InvoiceReasonMessage { get; set; }
	}
}
