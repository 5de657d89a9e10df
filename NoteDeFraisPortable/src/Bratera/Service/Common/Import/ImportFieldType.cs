/*
 * Names the fields a bank-format import can fill. Each member carries EnumMember and the enum a
 * DataContract with a fixed namespace, so the data contract serializer exchanges them by name. The
 * numeric values are implicit and follow declaration order.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import
{
    /// <summary>
    /// Regroup values to import in a Datatable for bank format import
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportFieldType
    {
        /// <summary>
        /// Implicit values start at 0, so BankAccountNumber is 0 and ToReimburse is 31. Inserting a
        /// member mid-list renumbers every later one, which matters wherever the integer is stored.
        /// </summary>
        [EnumMember]
        BankAccountNumber,
        [EnumMember]
        BankAgencyNumber,
        [EnumMember]
        BankNumber,
        [EnumMember]
        CardCurrency,
        [EnumMember]
        Code,
        [EnumMember]
        CardCountryCode,
        [EnumMember]
        DecimalCount,
        [EnumMember]
        ExchangeRate,
        [EnumMember]
        InvoiceCurrency,
        [EnumMember]
        InvoiceDate,
        [EnumMember]
        InvoiceDescription,
        [EnumMember]
        InvoiceExternalId,
        [EnumMember]
        InvoiceName,
        [EnumMember]
        InvoiceTime,
        [EnumMember]
        InvoiceType,
        [EnumMember]
        InvoiceValue,
        [EnumMember]
        InvoiceValueInCardCurrency,
        [EnumMember]
        InvoiceValueInCurrency,
        [EnumMember]
        Mcc,
        [EnumMember]
        MerchantCity,
        [EnumMember]
        MerchantCountryCode,
        [EnumMember]
        MerchantName,
        [EnumMember]
        MissionId,
        [EnumMember]
        OperationCode,
        [EnumMember]
        OwnerFirstName,
        [EnumMember]
        OwnerLastName,
        [EnumMember]
        TransactionDate,
        /// <summary>
        /// ValueInCardCurrencyColumnName (27) and ValueInCardCurrencyStr (28) are members separate
        /// from InvoiceValueInCardCurrency (16), each with its own value and serialized name.
        /// </summary>
        [EnumMember]
        ValueInCardCurrencyColumnName,
        [EnumMember]
        ValueInCardCurrencyStr,
        [EnumMember]
        UserPayId,
        [EnumMember]
        CardKey,
        [EnumMember]
        ToReimburse,
    }
}
