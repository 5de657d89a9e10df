/*
 * Models a virtual payment card as both a serialized contract and a SQLite row: Column attributes
 * map properties to table columns, while DataMember attributes drive serialization. The encrypted
 * card number and cryptogram sit in CardNumber and Cryptogram, which are kept out of SQLite
 * mapping and JSON. Their clear counterparts carry those same names as column and data contract
 * names. Editability depends on State through IsReadOnly, which CanAutoSetPickerValue builds on.
 * GetVirtualCardAsExactType turns a subclass instance back into a plain VirtualCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.Service;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public class VirtualCard : ABindableWithSyncStateAndReadOnly, ICardBase, IWithLastChangedBy, IWithCustomFields, IWithAttachedFiles
    {
        /// <summary>
        /// Unlike the other constructor, this one assigns no Id; VirtualCardInDb's parameterless
        /// constructor, which chains here, generates one.
        /// </summary>
        public VirtualCard()
        {
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Builds a new card with a fresh Id; State, CardType and the card number fields stay at
        /// their defaults for later assignment.
        /// </summary>
        public VirtualCard(string name, DateTime expirationDate, decimal amount, string description)
        {
            Id = Guid.NewGuid();
            Name = name;
            ExpirationDate = expirationDate;
            Amount = amount;
            Description = description;
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// EmitDefaultValue = false keeps Guid.Empty out of serialized output.
        /// </summary>
        [Column("User_Id")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid User_Id { get; set; }

        [DataMember]
        public Guid Company_Id { get; set; }
        
        [Column("Name")]
        [DataMember]
        public string Name { get; set; }

        [Column("Project_Id")]
        [DataMember]
        public Guid? Project_Id { get; set; }

        [Column("Description")]
        [DataMember]
        public string Description { get; set; }

        [Column("CreationDate")]
        [DataMember]
        public DateTime CreationDate { get; set; }

        [Column("CurrentValidator_Id")]
        [DataMember]
        public Guid? CurrentValidator_Id { get; set; }

        [NotPersisted]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CurrentValidatorName { get; set; }
        
        [Column("ActivationDate")]
        [DataMember]
        public DateTime? ActivationDate { get; set; }

        [Column("ExpirationDate")]
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [Column("Currency")]
        [DataMember]
        public string Currency { get; set; }

        [Column("Comments")]
        [DataMember]
        public string Comments { get; set; }

        [Column("Amount")]
        [DataMember]
        public decimal Amount { get; set; }

        [Column("LastValidatorReminderDate")]
        [DataMember]
        public DateTime? LastValidatorReminderDate { get; set; }

        [Column("State")]
        [DataMember]
        public CardState State { get; set; }

        [Column("CardType")]
        [DataMember]
        public CardType CardType { get; set; }

        [Column("TransactionId")]
        [DataMember]
        public Guid? TransactionId { get; set; }

        /// <summary>
        /// Holds the number in encrypted form; [Ignore] keeps it out of the SQLite mapping and
        /// JsonIgnore out of JSON. The protected setter limits writes to this class and subclasses,
        /// such as VirtualCardInDb's constructor and SetCardNumberAndCryptogram.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Ignore]
        [Obsolete("This contains the encrypted card number, please use the property DecryptedCardNumber")]
        public string CardNumber { get; protected set; }

        /// <summary>
        /// Takes the name "CardNumber" for both the column mapping and the data contract, so the
        /// clear value is what goes out under that name.
        /// </summary>
        [Column("CardNumber")]
        [NotPersisted]
        [DataMember(Name = "CardNumber")]
        public string DecryptedCardNumber { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [Ignore]
        [Obsolete("This contains the encrypted Cryptogram, please use the property DecryptedCryptogram")]
        public string Cryptogram { get; protected set; }

        /// <summary>
        /// Same arrangement as DecryptedCardNumber, applied to the cryptogram.
        /// </summary>
        [Column("Cryptogram")]
        [NotPersisted]
        [DataMember(Name = "Cryptogram")]
        public string DecryptedCryptogram { get; set; }

        [Column("CardId")]
        [DataMember]
        public string CardId { get; set; }
        
        [Column("CardExpirationDate")]
        [DataMember]
        public DateTime? CardExpirationDate { get; set; }
        
        [Column("CustomFieldsStr")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string CustomFieldsStr { get; set; }

        [Column("AttachedFilesCount")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? AttachedFilesCount { get; set; }

        [Column("BrateraCardId")]
        [DataMember]
        public Guid? BrateraCardId { get; set; }

        [Column("BookedAmount")]
        [DataMember]
        public decimal? BookedAmount { get; set; }
        [Column("PendingAmount")]
        [DataMember]
        public decimal? PendingAmount { get; set; }
        [Column("AvailableAmount")]
        [DataMember]
        public decimal? AvailableAmount { get; set; }

        [Column("PaymentConfigsId")]
        [DataMember]
        public Guid? PaymentConfigsId { get; set; }

        [Column("BudgetType")]
        [DataMember]
        public BudgetType BudgetType { get; set; }

        /// <summary>
        /// If is readonly, only the Payment card number can be edited.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                // Every State other than Rejected makes the card read-only, so a PendingApproval
                // or Validated card is locked by this rule.
                return State != CardState.Rejected;
            }
        }

        /// <summary>
        /// Returns the argument itself, not a copy, when its runtime type is exactly VirtualCard.
        /// For a subclass such as VirtualCardInDb it builds a new base-type object, and it can set
        /// the protected CardNumber and Cryptogram because it runs inside the class.
        /// </summary>
        public static VirtualCard GetVirtualCardAsExactType(VirtualCard virtualCard)
        {
            // The copy omits User_Id, the decrypted values, CustomFieldsStr, AttachedFilesCount,
            // BrateraCardId, the booked, pending and available amounts, PaymentConfigsId and
            // BudgetType, so those come back at their defaults.
            return virtualCard.GetType() == typeof(VirtualCard)
                ? virtualCard
                : new VirtualCard
                {
                    Id = virtualCard.Id,
                    Company_Id = virtualCard.Company_Id,
                    Name = virtualCard.Name,
                    Description = virtualCard.Description,
                    CreationDate = virtualCard.CreationDate,
                    ActivationDate = virtualCard.ActivationDate,
                    ExpirationDate = virtualCard.ExpirationDate,
                    Currency = virtualCard.Currency,
                    SyncVersion = virtualCard.SyncVersion,
                    CreationVersion = virtualCard.CreationVersion,
                    Amount = virtualCard.Amount,
                    State = virtualCard.State,
                    CardType = virtualCard.CardType,
                    TransactionId = virtualCard.TransactionId,
                    CardNumber = virtualCard.CardNumber,
                    Cryptogram = virtualCard.Cryptogram,
                    CardExpirationDate = virtualCard.CardExpirationDate,
                    CardId = virtualCard.CardId,
                    Project_Id = virtualCard.Project_Id,
                    CurrentValidator_Id = virtualCard.CurrentValidator_Id,
                    SyncState = virtualCard.SyncState,
                    LastValidatorReminderDate = virtualCard.LastValidatorReminderDate,
                    Comments = virtualCard.Comments
                };
        }

        public Guid? GetProjectId()
        {
            return Project_Id;
        }

        /// <summary>
        /// True only when the card may be edited (a new item, or IsReadOnly false, i.e. Rejected)
        /// and exactly one candidate exists. For example, editing an existing Validated card with
        /// one item gives false, while a new card with one item gives true. Count is reached only
        /// after the IsNullOrEmpty check passes.
        /// </summary>
        public bool CanAutoSetPickerValue(bool isNewItem, IEnumerable<IWithId> items)
        {
            return (isNewItem || !IsReadOnly)
                   && !items.IsNullOrEmpty()
                   && items.Count() == 1;
        }

        #region IWithStartAndEndDates

        public DateTime? GetStartDate()
        {
            // Falls back to the current UTC time when CreationDate holds default(DateTime), so
            // this start date is never null although the type allows it.
            return CreationDate == default(DateTime) ? DateTime.UtcNow : CreationDate;
        }

        public DateTime? GetEndDate()
        {
            // May be null when no expiration date was set.
            return ExpirationDate;
        }

        #endregion IWithStartAndEndDates
       
        #region IWithAttachedFilesCount implementation

        public int? GetAttachedFilesCount()
        {
            return this.AttachedFilesCount;
        }

        /// <summary>
        /// Retrieve the Guid to register an attached file with an event when its element has been modified
        /// </summary>
        /// <returns></returns>
        public Guid GetElementIdForAttachementEvent()
        {
            // Attachment events are keyed by the card's own Id.
            return this.Id;
        }

        /// <summary>
        /// Changes the number of attached files to display on the UI
        /// </summary>
        /// <param name="attachedFilesCount"></param>
        public void SetAttachedFilesCount(int? attachedFilesCount)
        {
            // Null is accepted and then, with EmitDefaultValue = false, drops the count from
            // serialized output.
            this.AttachedFilesCount = attachedFilesCount;
        }

        #endregion 

    }
}
