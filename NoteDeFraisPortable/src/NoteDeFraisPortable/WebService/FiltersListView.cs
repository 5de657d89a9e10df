/*
 * Bit set of list views. None is 0 and each view owns one bit from 2 to 8192, leaving bit 1
 * unused.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.WebService
{
    [Flags]
    public enum FiltersListView
    {
        /// <summary>
        /// Views combine with |, e.g. Users | Invoices = 2 + 64 = 66; None has no bits, so masking
        /// with it matches no view.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Users = 1 << 1,

        [EnumMember]
        Groups = 1 << 2,

        [EnumMember]
        Delegations = 1 << 3,

        [EnumMember]
        Contacts = 1 << 4,

        [EnumMember]
        Reports = 1 << 5,

        [EnumMember]
        Invoices = 1 << 6,

        [EnumMember]
        PaymentInstruments = 1 << 7,

        [EnumMember]
        BankAccounts = 1 << 8,

        [EnumMember]
        Categories = 1 << 9,

        [EnumMember]
        Projects = 1 << 10,

        [EnumMember]
        CustomFields = 1 << 11,

        [EnumMember]
        PersonalVehicles = 1 << 12,

        [EnumMember]
        ProVehicles = 1 << 13
    }
}
