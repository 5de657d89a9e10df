/*
 * Carries optional criteria for querying company bills as a data contract. The period bounds go to
 * the DateFilters base as StartDate and EndDate, while transaction dates are kept separately. The
 * remaining criteria are ids, a name substring, offer, order and bill-state lists and a test flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.Payment;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CompanyBillFilters : DateFilters
	{
		/// <summary>
		/// Every argument is optional. startPeriod and endPeriod are forwarded to the base as
		/// StartDate and EndDate, not stored on this class.
		/// </summary>
		public CompanyBillFilters(
			Guid? companyId = null,
			string companyNameSubString = null,
			DateTime? startPeriod = null,
			DateTime? endPeriod = null,
			DateTime? transactionStartDate = null,
			DateTime? transactionEndDate = null,
			List<OfferType> offerTypes = null,
			Guid? billId = null,
			List<BillState> states = null,
			bool? isTest = null,
			Guid? contractId = null,
			List<OrderType> orderTypes = null) : base(startPeriod, endPeriod)
		{
			Company_Id = companyId;
			CompanyNameSubString = companyNameSubString;
			OfferTypes = offerTypes;
			TransactionStartDate = transactionStartDate;
			TransactionEndDate = transactionEndDate;
			Bill_Id = billId;
			// Only a null argument is replaced, and it becomes a list holding just BillState.Paid,
			// so omitting states restricts to paid bills. An empty list passed in is kept as it
			// is.
			States = states ?? new List<BillState>() { BillState.Paid };
			IsTest = isTest;
			Contract_Id = contractId;
			OrderTypes = orderTypes;
		}

		/// <summary>
		/// Nullable; left null when the constructor gets no companyId.
		/// </summary>
		[DataMember(IsRequired = false)]
		public Guid? Company_Id { get; set; }

		[DataMember(IsRequired = false)]
		public Guid? Contract_Id { get; set; }

		/// <summary>
		/// Part of a company name to match, kept exactly as passed.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string CompanyNameSubString { get; set; }

		[DataMember(IsRequired = false)]
		public DateTime? TransactionStartDate { get; set; }

		[DataMember(IsRequired = false)]
		public DateTime? TransactionEndDate { get; set; }

		[DataMember(IsRequired = false)]
		public List<OfferType> OfferTypes { get; set; }

		[DataMember(IsRequired = false)]
		public Guid? Bill_Id { get; set; }

		[DataMember(IsRequired = false)]
		public List<BillState> States { get; set; }

		[DataMember(IsRequired = false)]
		public bool? IsTest { get; set; }

		[DataMember(IsRequired = false)]
		public List<OrderType> OrderTypes { get; set; }
	}
}
