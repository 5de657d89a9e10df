/*
 * Pairs an invoice with its history attributes for export. HistoryAttributes holds the last
 * modification date, the invoice and mission event types, the modifying user and an optional
 * on-behalf-of user. HasDelegation compares the on-behalf-of user with the modifying user.
 */
using System;

namespace NoteDeFraisPortable.Model
{
	public class InvoiceHistoryForExport
	{
		public InvoiceHistoryForExport() { }
		public InvoiceHistoryForExport(Invoice invoice, HistoryAttributes logInvoiceAttributes)
		{
			Invoice = invoice;
			LogInvoiceAttributes = logInvoiceAttributes;
		}

		public Invoice Invoice { get; set; }
		public HistoryAttributes LogInvoiceAttributes { get; set; }
	}

	public class HistoryAttributes
	{
		public HistoryAttributes(
			DateTime? lastModificationDate = null,
			EventType? invoiceEventType = null,
			Guid? userWhoModifiedId = null,
			Guid? onBehalfOf = null,
			EventType? missionEventType = null)
		{
			LastModificationDate = lastModificationDate;
			InvoiceEventType = invoiceEventType;
			UserWhoModifiedId = userWhoModifiedId;
			OnBehalfOf = onBehalfOf;
			MissionEventType = missionEventType;
		}

		public DateTime? LastModificationDate { get; set; }

		public EventType? InvoiceEventType { get; set; }

		public Guid? UserWhoModifiedId { get; set; }
		public Guid? OnBehalfOf { get; set; }
		public EventType? MissionEventType { get; set; }

		/// <summary>
		/// Returns false when OnBehalfOf is null. Otherwise it compares with the lifted !=
		/// operator: OnBehalfOf = A and UserWhoModifiedId = A give false, while OnBehalfOf = A and
		/// UserWhoModifiedId = null give true.
		/// </summary>
		public bool HasDelegation()
		{
			return OnBehalfOf.HasValue ? OnBehalfOf != UserWhoModifiedId : false;
		}
	}
}
