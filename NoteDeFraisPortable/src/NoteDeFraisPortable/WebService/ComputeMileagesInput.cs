/*
 * Groups the parameters of a mileage computation request into a single serializable message: the
 * vehicle, distance and date, optional user, project, custom field and invoice being edited,
 * reimbursement switches, and an optional mileage-configuration period with its cumulation type.
 * Deserializers use the empty constructor and setters, while code builds requests with the full
 * constructor and its defaults.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common.Model.Mileages;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ComputeMileagesInput
    {
        [DataMember]
        public Guid VehicleId { get; set; }

        [DataMember]
        public decimal Kilometers { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Null when the request is not tied to an invoice that is being edited.
        /// </summary>
        [DataMember(IsRequired=false)]
        public Guid? InvoiceIdBeingEdited { get; set; }

        [DataMember(IsRequired=false)]
        public Guid? UserId { get; set; }

        [DataMember(IsRequired=false)]
        public Guid? ProjectId { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? CustomFieldValueId { get; set; }

        [DataMember]
        public bool ToReimburse { get; set; }

        [DataMember(IsRequired=false)]
        public int? Trips { get; set; }
        
        [DataMember]
        public bool GetOnlyReimbursableInvoices { get; set; }

        /// <summary>
        /// The start and end dates are independent nullables; nothing here checks that start
        /// precedes end.
        /// </summary>
        [DataMember]
        public DateTime? MileageConfigPeriodStartDate { get; set; }
        
        [DataMember]
        public DateTime? MileageConfigPeriodEndDate { get; set; }
        
        [DataMember]
        public CumulTypes MileageConfigCumulType { get; set; }

        /// <summary>
        /// Lets a serializer create the object before filling the properties through their setters.
        /// </summary>
        public ComputeMileagesInput() { }

        /// <summary>
        /// Copies each argument unchanged with no validation, so negative kilometers or a null
        /// vehicle-free Guid pass through. Omitted arguments default to reimbursable,
        /// reimbursable-only invoices, no trip count, no period and CumulTypes.SameRatePeriod.
        /// </summary>
        public ComputeMileagesInput(Guid vehicleId, decimal kilometers, DateTime date, Guid? userId, Guid? invoiceIdBeingEdited, Guid? projectId, Guid? customFieldValueId, bool toReimburse = true, int? trips = null, bool getOnlyReimbursableInvoices = true, DateTime? mileageConfigPeriodStartDate = null, DateTime? mileageConfigPeriodEndDate = null, CumulTypes mileageConfigCumulType = CumulTypes.SameRatePeriod )
        {
            VehicleId = vehicleId;
            Kilometers = kilometers;
            Date = date;
            UserId = userId;
            InvoiceIdBeingEdited = invoiceIdBeingEdited;
            ProjectId = projectId;
            CustomFieldValueId = customFieldValueId;
            ToReimburse = toReimburse;
            Trips = trips;
            GetOnlyReimbursableInvoices = getOnlyReimbursableInvoices;
            MileageConfigPeriodStartDate = mileageConfigPeriodStartDate;
            MileageConfigPeriodEndDate = mileageConfigPeriodEndDate;
            MileageConfigCumulType = mileageConfigCumulType;
        }
    }
}
