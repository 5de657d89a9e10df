/*
 * Pairs an ExtendedRule with a list of per-period figures so the two serialize together. The
 * constructor copies the rule's members through MemberwiseUpdateUsing and keeps the intervals in a
 * RuleIntervals holder. Each RuleInterval carries nullable period bounds, a computed value, an
 * invoice budget and an optional reimbursed value.
 */
using System.Collections.Generic;
using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class ExtendedRuleWithIntervals : ExtendedRule
	{
		[DataMember]
		public RuleIntervals RuleIntervals { get; set; }

		public ExtendedRuleWithIntervals () { }

		/// <summary>
		/// A null rule gives an object that has only RuleIntervals set. The interval list is stored
		/// as the same list object, so later changes by the caller show through, and a null list
		/// leaves BrokenRuleIntervals null.
		/// </summary>
		public ExtendedRuleWithIntervals (ExtendedRule rule, List<RuleInterval> intervals)
		{
			if (rule != null)
				this.MemberwiseUpdateUsing(rule);

			this.RuleIntervals = new RuleIntervals(intervals);
		}
	}

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
	public class RuleInterval
	{
		[DataMember]
		public System.DateTime? StartPeriod { get; set; }

		[DataMember]
		public System.DateTime? EndPeriod { get; set; }

		[DataMember]
		public decimal IntervalComputedValueWithoutInvoice { get; set; }

		[DataMember]
		public decimal InvoiceBudgetInInterval { get; set; }

		[DataMember]
		public decimal? ReimbursedValueInInterval { get; set; }

		/// <summary>
		/// The values are stored exactly as given; no check ties them to the bounds or orders the
		/// bounds.
		/// </summary>
		public RuleInterval (decimal intervalComputedValueWithoutInvoice, decimal invoiceBudgetInInterval,
			decimal? reimbursedValueInInterval, System.DateTime? startPeriod, System.DateTime? endPeriod)
		{
			this.StartPeriod = startPeriod;
			this.EndPeriod = endPeriod;
			this.IntervalComputedValueWithoutInvoice = intervalComputedValueWithoutInvoice;
			this.InvoiceBudgetInInterval = invoiceBudgetInInterval;
			this.ReimbursedValueInInterval = reimbursedValueInInterval;
		}
	}

	/// <summary>
	/// A holder for a single list. Its constructor keeps the caller's list rather than copying it.
	/// </summary>
	public class RuleIntervals
	{
		[DataMember]
		public List<RuleInterval> BrokenRuleIntervals { get; set; }

		public RuleIntervals() { }

		public RuleIntervals(List<RuleInterval> intervals)
		{
			this.BrokenRuleIntervals = intervals;
		}
	}
}
