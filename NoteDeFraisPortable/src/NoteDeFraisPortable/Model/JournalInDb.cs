/*
 * Extends the journal record with a long Increment that SQLite stores in a column and the data
 * contract serializes, while every constructor only passes its arguments to the base type.
 */
using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class JournalInDb : JournalWithoutIncrement
    {
        /// <summary>
        /// SQLite.Net needs a parameterless constructor to create objects from table rows.
        /// </summary>
        public JournalInDb()
        {
        }

        public JournalInDb(
            Journal.JournalLinesType useType,
            bool isTest,
            string currency,
            decimal valueInLocalCurrency,
            Guid company_Id,
            Guid? element_Id,
            Guid user_Id,
            DateTime? utcOverride = null)
            : base(
                useType,
                isTest,
                currency,
                valueInLocalCurrency,
                company_Id,
                element_Id,
                user_Id,
                utcOverride)
        {
        }

        /// <summary>
        /// Copies seven base values through the constructor above; utcOverride is left out, so it
        /// is null, and Increment stays 0 until assigned.
        /// </summary>
        public JournalInDb(
            JournalWithoutIncrement journalWithoutIncrement)
            : this(
                journalWithoutIncrement.UseType,
                journalWithoutIncrement.IsTest,
                journalWithoutIncrement.Currency,
                journalWithoutIncrement.ValueInLocalCurrency,
                journalWithoutIncrement.Company_Id,
                journalWithoutIncrement.Element_Id,
                journalWithoutIncrement.User_Id)
        {
        }

        /// <summary>
        /// Builds the journal from an event in the base constructor; Increment again starts at 0.
        /// </summary>
        public JournalInDb(
            EventWithDetails balanceReimbursementEvent,
            bool isTest
            ) : base(balanceReimbursementEvent, isTest)
        {
        }

        /// <summary>
        /// Maps to the SQLite column named Increment and is serialized as part of the data
        /// contract.
        /// </summary>
        [Column("Increment")]
        [DataMember]
        public long Increment { get; set; }
    }
}
