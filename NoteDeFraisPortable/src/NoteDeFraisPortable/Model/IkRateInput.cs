/*
 * Carries a request about mileage rate sets in one of two shapes: a list of IKRates, or a single
 * rate set id with assignments to add and to update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class IkRateInput
	{
		[DataMember]
		public List<IKRates> IKRates { get; set; }

		[DataMember]
		public Guid? IkRate_Id { get; set; }

		[DataMember]
		public List<IkRatesAssignment> IkRatesAssignmentsToAdd { get; set; }

		[DataMember]
		public List<IkRatesAssignment> IkRatesAssignmentsToUpdate { get; set; }

		[DataMember]
		public ElementType? IkRatesElementType { get; set; }

		public IkRateInput()
		{
		}

		public IkRateInput(List<IKRates> iKRates)
		{		
			IKRates = iKRates;
		}

		/// <summary>
		/// IkRatesElementType defaults to ElementType.IKRate here. The other constructors leave it
		/// null, and the IKRates-list constructor also leaves the id and both assignment lists
		/// null.
		/// </summary>
		public IkRateInput(Guid? ikRate_Id, List<IkRatesAssignment> ikRatesAssignmentsToAdd, List<IkRatesAssignment> ikRatesAssignmentsToUpdate, ElementType ikRatesElementType = ElementType.IKRate)
		{
            IkRate_Id = ikRate_Id;
            IkRatesAssignmentsToAdd = ikRatesAssignmentsToAdd;
            IkRatesAssignmentsToUpdate = ikRatesAssignmentsToUpdate;
            IkRatesElementType = ikRatesElementType;
        }        
    }
}
