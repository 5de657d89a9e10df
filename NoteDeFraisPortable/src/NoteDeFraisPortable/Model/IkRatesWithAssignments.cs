/*
 * Pairs an IKRates record with its assignment list as one serializable result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IkRatesWithAssignments
	{
		[DataMember] public IKRates IKRates { get; set; }
		[DataMember] public List<IkRatesAssignment> IkRatesAssignments { get; set; }

		public IkRatesWithAssignments(IKRates iKRates, List<IkRatesAssignment> ikRatesAssignments)
		{
			IKRates = iKRates;
			// When IsNullOrEmpty holds, the list is stored as null. Passing an empty list
			// therefore gives IkRatesAssignments == null, so readers must null-check.
			IkRatesAssignments = ikRatesAssignments.IsNullOrEmpty() ? null : ikRatesAssignments;
		}
	}
}
