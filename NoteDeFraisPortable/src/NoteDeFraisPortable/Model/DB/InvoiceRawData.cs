using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.DB
{
	/// <summary>
	/// Raw data for invoices stored in a separate table to avoid overloading the main table of invoices in SQLite (growing too fast)
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class InvoiceRawData : IWithId, IPersistentObject, IInvoiceRawData
	{
		#region IWithId implementation 
		[DataMember]
		public Guid Id { get; set; }
		#endregion

		#region Properties

		#region IInvoiceRawData
		[IgnoreDataMember]
		[JsonIgnore]
		public string RawOcrResult { get; set; }
		#endregion

		#endregion
	}
}
