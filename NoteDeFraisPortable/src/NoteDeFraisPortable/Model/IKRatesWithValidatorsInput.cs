/*
 * Bundles an IKRates record with its assignments and an optional validator list into one input
 * contract. The parameterless constructor serves serializers. The other constructor stores the
 * three references as given, with no null checks.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IKRatesWithValidatorsInput
	{
		[DataMember] public IKRates IKRates { get; set; }
		[DataMember] public List<IkRatesAssignment> IkRatesAssignments { get; set; }
		[DataMember(IsRequired = false)] public List<ExtendedValidator> Validators { get; set; }

		public IKRatesWithValidatorsInput() { }

		public IKRatesWithValidatorsInput(IKRates iKRates, List<IkRatesAssignment> ikRatesAssignments, List<ExtendedValidator> validators)
		{
			IKRates = iKRates;
			Validators = validators;
			IkRatesAssignments = ikRatesAssignments;
		}
	}
}
