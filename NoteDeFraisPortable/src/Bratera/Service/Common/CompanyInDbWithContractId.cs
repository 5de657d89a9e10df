/*
 * Adds an optional contract id to the stored company record, under the same data-contract
 * namespace.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CompanyInDbWithContractId:CompanyInDb
	{
		[DataMember]
		public Guid? Contract_Id { get; set; }
	}
}
