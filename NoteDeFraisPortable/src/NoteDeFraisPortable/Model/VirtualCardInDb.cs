/*
 * Extends VirtualCard into the locally stored card, holding the encrypted number and cryptogram
 * alongside their clear forms. Each constructor chains to the parameterless one, so every instance
 * starts with a fresh Id, plus a base CreationDate of now that the full constructor then
 * overwrites. The copy constructor forwards a card's fields, still encrypted, to the full
 * constructor, which fills the decrypted properties through the supplied function.
 * SetCardNumberAndCryptogram goes the other way, encrypting clear values. IsInValidationProcess
 * groups the states that mean approval is under way.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Card;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VirtualCardInDb : VirtualCard, IWithLastChangedBy, IWithPaymentConfigs
    {
        public VirtualCardInDb()
        {
            Id = Guid.NewGuid();
        }
        
        /// <summary>
        /// The source's Id, sync fields, CurrentValidatorName, LastValidatorReminderDate and
        /// Comments are not forwarded, so the result keeps the fresh Id from the parameterless
        /// constructor. CardNumber and Cryptogram are read in their encrypted form.
        /// </summary>
        public VirtualCardInDb(VirtualCard virtualCardInDb, Func<string, string> decryptFunc)
            : this(virtualCardInDb.Company_Id,
                virtualCardInDb.User_Id,
                virtualCardInDb.Name,
                virtualCardInDb.Description,
                virtualCardInDb.CreationDate,
                virtualCardInDb.ActivationDate,
                virtualCardInDb.ExpirationDate,
                virtualCardInDb.Currency,
                virtualCardInDb.Amount,
                virtualCardInDb.CardType,
                virtualCardInDb.State,
                virtualCardInDb.TransactionId,
                virtualCardInDb.CardNumber,
                virtualCardInDb.Cryptogram,
                virtualCardInDb.CardExpirationDate,
                virtualCardInDb.CardId,
                virtualCardInDb.CurrentValidator_Id,
                virtualCardInDb.Project_Id,
                virtualCardInDb.CustomFieldsStr,
                virtualCardInDb.AttachedFilesCount,
                virtualCardInDb.BrateraCardId,
                virtualCardInDb.PaymentConfigsId,
                virtualCardInDb.AvailableAmount,
                virtualCardInDb.PendingAmount,
                virtualCardInDb.BookedAmount,
                decryptFunc,
                virtualCardInDb.BudgetType)
        { }

        public VirtualCardInDb(Guid companyId,
            Guid userId,
            string name,
            string description,
            DateTime createDate,
            DateTime? activationDate,
            DateTime? expirationDate,
            string currency,
            decimal amount,
            CardType cardType,
            CardState cardState,
            Guid? transactionId,
            string cardNumber,
            string cryptogram,
            DateTime? cardExpirationDate,
            string cardId,
            Guid? currentValidator_Id,
            Guid? projectId,
            string customFieldsStr,
            int? attachedFilesCount,
            Guid? brateraCardId,
            Guid? paymentConfigsId,
            decimal? availableAmount,
            decimal? pendingAmount,
            decimal? bookedAmount,
            Func<string, string> decryptFunc,
            BudgetType budgetType)
        :this()
        {

            this.Company_Id = companyId;
            this.User_Id = userId;
            this.Name = name;
            this.Description = description;
            this.CreationDate = createDate;
            this.ActivationDate = activationDate;
            this.ExpirationDate = expirationDate;
            this.Currency = currency;
            this.Amount = amount;
            this.CardType = cardType;
            this.State = cardState;
            this.TransactionId = transactionId;
            this.CardNumber = cardNumber;
            this.Cryptogram = cryptogram;
            this.CardExpirationDate = cardExpirationDate;
            this.CardId = cardId;
            this.CurrentValidator_Id = currentValidator_Id;
            this.Project_Id = projectId;
            this.CustomFieldsStr = customFieldsStr;
            this.AttachedFilesCount = attachedFilesCount;
            this.BrateraCardId = brateraCardId;
            this.PaymentConfigsId = paymentConfigsId;
            this.AvailableAmount = availableAmount;
            this.PendingAmount = pendingAmount;
            this.BookedAmount = bookedAmount;

            // Without a decrypt function the decrypted properties stay unset. With one, it is
            // called for both values even when they are null or empty, so such input reaches the
            // function.
            if (decryptFunc != null)
            {
                this.DecryptedCardNumber = decryptFunc.Invoke(cardNumber);
                this.DecryptedCryptogram = decryptFunc.Invoke(cryptogram);
            }

            this.BudgetType = budgetType;
        }

        /// <summary>
        /// Only to pass them as encrypted by the server.
        /// </summary>
        /// <param name="clearCardNumber"></param>
        /// <param name="clearCryptogram"></param>
        /// <param name="encryptionMethod"></param>
        public void SetCardNumberAndCryptogram(string clearCardNumber, string clearCryptogram, Func<string, string> encryptionMethod)
        {
            // Encrypts only when a method is given and the value is non-empty; otherwise the clear
            // value is stored unchanged in CardNumber. For example, an empty string stays empty in
            // both properties.
            this.CardNumber = encryptionMethod != null && !string.IsNullOrEmpty(clearCardNumber) ? encryptionMethod(clearCardNumber) : clearCardNumber;
            this.DecryptedCardNumber = clearCardNumber;
            this.Cryptogram = encryptionMethod != null && !string.IsNullOrEmpty(clearCryptogram) ? encryptionMethod(clearCryptogram) : clearCryptogram;
            this.DecryptedCryptogram = clearCryptogram;
        }

        public bool IsInValidationProcess()
        {
            // PreSubmitted, PendingApproval and Validated count as in validation; any other state,
            // Rejected included, does not.
            return State == CardState.PreSubmitted || State == CardState.PendingApproval || State == CardState.Validated;
        }
    }
}
