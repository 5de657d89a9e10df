/*
 * Carries one InvoiceTransaction together with its ChangeType as a SyncObject; the constructor
 * forwards both arguments to the base unchanged.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model.SyncObject
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SyncInvoiceTransaction : SyncObject<InvoiceTransaction>
	{
		public SyncInvoiceTransaction(InvoiceTransaction invoiceTransaction, ChangeType type)
			: base(invoiceTransaction, type)
		{
		}
	}
}
