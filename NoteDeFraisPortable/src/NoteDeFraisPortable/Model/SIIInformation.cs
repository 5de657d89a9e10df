/*
 * Holds ten identification, period and invoice-classification values that are set together through
 * one constructor and marked as data members. There is no parameterless constructor, so every
 * value, including the registration date, must be supplied when an instance is created. The
 * enum-typed values come from the Helpers namespace imported inside this namespace.
 */
namespace NoteDeFraisPortable.Model
{

    using Helpers;
    using System;
    using System.Runtime.Serialization;

    public class SIIInformation
    {
        /// <summary>
        /// Assigns each argument to the property of matching meaning in parameter order. Exercise
        /// stays a free string, and there is no validation or null checking.
        /// </summary>
        public SIIInformation(IdentificationType typesOfIdentification, string identification, string socialReason, CommunicationType typeOfCommunication, string exercise, Period typeOfPeriod, DateTime accountingRegDate, ReceivedInvoiceType typeOfReceivedInvoice, CorrectiveInvoiceType typeOfCorrectiveInvoice, SpecialRegimeCodeOrSignificance specialRegimeCode)
        {
            TypesOfIdentification = typesOfIdentification;
            Identification = identification;
            SocialReason = socialReason;
            TypeOfCommunication = typeOfCommunication;
            Exercise = exercise;
            TypeOfPeriod = typeOfPeriod;
            AccountingRegDate = accountingRegDate;
            TypeOfReceivedInvoice = typeOfReceivedInvoice;
            TypeOfCorrectiveInvoice = typeOfCorrectiveInvoice;
            SpecialRegimeCode = specialRegimeCode;
        }

        [DataMember]
        public IdentificationType TypesOfIdentification { get; set; }

        [DataMember]
        public string Identification { get; set; }

        [DataMember]
        public string SocialReason { get; set; }

        [DataMember]
        public CommunicationType TypeOfCommunication { get; set; }

        [DataMember]
        public string Exercise { get; set; }

        [DataMember]
        public Period TypeOfPeriod { get; set; }

        [DataMember]
        public DateTime AccountingRegDate { get; set; }

        [DataMember]
        public ReceivedInvoiceType TypeOfReceivedInvoice { get; set; }

        [DataMember]
        public CorrectiveInvoiceType TypeOfCorrectiveInvoice { get; set; }

        [DataMember]
        public SpecialRegimeCodeOrSignificance SpecialRegimeCode { get; set; }
    }
}
