/*
 * Booking records one booking for a user, with an optional booker and mission, two amounts, start
 * and end dates, and approval and booking states. The full constructor gives a new record a fresh
 * Id and a UTC creation stamp. MergeExistingBookingDetails then lets an incoming copy take the Id,
 * creation date and mission of a stored booking, so the incoming object can replace the stored one
 * and keep those values. IsApproved reads only the approval state. DataMember marks the properties
 * the data contract serializer writes, and DetailsStr has no such mark.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Booking : IWithId, IPersistentObject, IWithDateCreation, IWithUserId, ITaggable
    {
        #region Constructors
        /// <summary>
        /// Leaves every property at its default and generates no Id, unlike the full constructor.
        /// </summary>
        public Booking()
        {
        }

        public Booking(Guid userId, string name, Guid? bookerId, ExpenseTypeEnum expenseType, BookingSourceEnum source, string destination, string currency, decimal value, decimal valueInCurrency, BookingApprovalStateEnum? approvalState, BookingStateEnum bookingState, string externalId, string detailsStr, DateTime startDate, DateTime endDate, string tripId, Guid? missionId = null)
        {
            // Each booking built here gets a new random Id, which MergeExistingBookingDetails
            // overwrites when the booking matches a stored one.
            Id = Guid.NewGuid();

            Name = name;
            User_Id = userId;
            BookerId = bookerId;
            ExpenseType = expenseType;
            Source = source;
            // Only Destination goes through Truncate, with a limit of 100; the other strings are
            // stored as given.
            Destination = destination.Truncate(100);
            Currency = currency;
            // The decimal arguments go into nullable properties, so a booking made here always has
            // both amounts set.
            Value = value;
            ValueInCurrency = valueInCurrency;
            ApprovalState = approvalState;
            State = bookingState;
            ExternalId = externalId;
            DetailsStr = detailsStr;
            StartDate = startDate;
            EndDate = endDate;
            DateCreation = DateTime.UtcNow;
            TripId = tripId;

            // Without a mission id, Mission_Id is not assigned and keeps its default value.
            if (missionId != null)
            {
                Mission_Id = (Guid)missionId;
            }
        }
        #endregion

        #region Methods        
        /// <summary>
        /// Does nothing when existingBooking is null. Otherwise Id, DateCreation and Mission_Id are
        /// taken from the stored booking and replace the values the constructor set.
        /// CancellationDate changes only when this booking's State is Cancelled.
        /// </summary>
        public void MergeExistingBookingDetails(Booking existingBooking)
        {
            if (existingBooking != null)
            {
                Id = existingBooking.Id;
                DateCreation = existingBooking.DateCreation;
                // Mission_Id is replaced even when the incoming booking carried a mission of its
                // own.
                Mission_Id = existingBooking.Mission_Id;

                // CancellationDate is stamped only on a transition into Cancelled. A booking that
                // was already cancelled keeps the stored CancellationDate when none comes in.
                if (State == BookingStateEnum.Cancelled && State != existingBooking.State)
                {
                    CancellationDate = DateTime.UtcNow;
                }
                else if (State == BookingStateEnum.Cancelled)
                {
                    CancellationDate = CancellationDate ?? existingBooking.CancellationDate;
                }
            }
        }

        /// <summary>
        /// A booking with no approval state counts as approved. When a state is set, only Approved
        /// returns true.
        /// </summary>
        public bool IsApproved()
        {
            if (ApprovalState is null)
            {
                return true;
            }

            if (ApprovalState == BookingApprovalStateEnum.Approved)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
        #region Properties
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Guid User_Id { get; set; }
        [DataMember]
        public Guid? BookerId { get; set; }
        [DataMember]
        public Guid Mission_Id { get; set; }
        [DataMember]
        public ExpenseTypeEnum ExpenseType { get; set; }
        [DataMember]
        public BookingSourceEnum Source { get; set; }
        [DataMember]
        public DateTime DateCreation { get; set; }
        [DataMember]
        public DateTime? CancellationDate { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public string Currency { get; set; }
        [DataMember]
        public decimal? Value { get; set; }
        [DataMember]
        public decimal? ValueInCurrency { get; set; }
        [DataMember]
        public string PaymentMethod { get; set; }
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Destination { get; set; }

        [DataMember]
        public BookingStateEnum State { get; set; }

        [DataMember]
        public BookingApprovalStateEnum? ApprovalState { get; set; }

        [DataMember]
        public string ExternalId { get; set; }

        [DataMember]
        public string TripId { get; set; }

        /// <summary>
        /// DetailsStr has no DataMember, so data contract serialization leaves it out.
        /// </summary>
        public string DetailsStr { get; set; }
        #endregion
    }
}
