/*
 * Presents one expense-like record as a single flat, serializable object. The record is an
 * invoice, a booking or a card transaction, and ExportableElementType chooses which one. Most
 * properties pass straight through to ExtendedInvoice only when the type is InvoiceUseType; for
 * other types they return null, zero, false, an empty collection or a fixed default, and writes
 * are dropped. A few core properties (Id, Name, Description, Currency, Value, DateCreation,
 * User_Id, Mission_Id) are routed to whichever of the three records matches the type. Constructors
 * set the type and its record first and then call SetOwnerData, which copies the owner's details
 * into plain Owner* properties; GetOwner rebuilds a user from those copies.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using Bratera.Service.Common.Abstractions;
using Bratera.Service.Common.Model;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Service;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The namespace given here is part of the serialized form, so data written under one namespace
    /// is not recognised by a contract using another. The long interface list lets code written
    /// against invoice-oriented interfaces handle bookings and transactions too, receiving the
    /// neutral fallbacks below for anything only an invoice has.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportableElement : Helpers.IExportableElement, Service.IWithCategoryId, IInvoiceBase, IInvoiceBaseWithoutRawData, IInvoiceLinks, IWithSyncState, IWithMissionId, IWithIsMileage, IWithIsAdvance, IWithIsPerdiem
    {
        /// <summary>
        /// Only the OCR constructor assigns this context; every other constructor leaves it null.
        /// ValueStr then falls back to the "FR" language when it looks up a culture.
        /// </summary>
        private readonly LocContext LocContext;

        #region Constructor
        /// <summary>
        /// Leaves every record null and ExportableElementType at its enum default. The type and its
        /// matching record must be set before reading any property that dispatches on the type,
        /// because those properties dereference the record without a null check.
        /// </summary>
        public ExportableElement()
        {
        }

        /// <summary>
        /// Used for new Element
        /// </summary>
        public ExportableElement(ExportableElementGroupeType exportableElementType)
        {
            // Only the type is recorded here. No owner data, mission or localization context is
            // set by this constructor.
            ExportableElementType = exportableElementType;

            // InvoiceUseType gets an empty invoice that carries user details. Every other value
            // falls to the else branch and gets an empty ExtendedBooking.
            if (exportableElementType == ExportableElementGroupeType.InvoiceUseType)
            {
                ExtendedInvoice = new ExtendedInvoiceWithUserDetails();
            }
            else
            {
                ExtendedBooking = new ExtendedBooking();
            }
        }

        /// <summary>
        /// Used for editing in an ExpensesFormPage/MissionAndTripsNotePage
        /// ==> The owner information is not used in this case since we want to update only the invoice
        /// </summary>
        public ExportableElement(ExtendedInvoiceWithUserDetails extendedInvoice)
        {
            // Both the mission and the owner are taken from the invoice itself rather than from
            // parameters, so this element mirrors what the invoice already carries.
            Mission = extendedInvoice.Mission;
            ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
            ExtendedInvoice = extendedInvoice;

            // The owner is looked up for the invoice's own company. When Company_Id is null,
            // Guid.Empty is passed as the company id.
            SetOwnerData(extendedInvoice.GetOwner(extendedInvoice.Company_Id ?? Guid.Empty));
        }

        /// <summary>
        /// Used for creating invoice from OCR in an ExpensesFormPage
        /// </summary>
        public ExportableElement(
            IInvoiceBase invoice,
            Category category,
            Mission mission,
            PaymentInstrument paymentInstrument,
            Project project,
            LocContext locContext,
            string userCurrencyOverride,
            string companyCurrency,
            bool isUserAllowedToUse = true,
            UserAndLogin owner = null,
            SupplierInDb supplier = null,
            Vehicle vehicle = null,
            decimal? deductedValueFromAdvance = null,
            Dictionary<string, string> companySubsidiaryConfigSettings = null)
        {
            // Storing the context here lets ValueStr format non-invoice amounts in the user's
            // language. It is never reassigned, because the field is readonly.
            LocContext = locContext;

            // The raw mission is wrapped once using companyCurrency. That same wrapped instance is
            // passed to the invoice below, so the element and the invoice receive one
            // ExtendedMission object.
            Mission = new ExtendedMission(mission, locContext, companyCurrency);

            // The type must be InvoiceUseType before any invoice-gated property is read. Otherwise
            // those properties would ignore the invoice built on the next line.
            ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
            // Every OCR input goes into the invoice: category, payment instrument, project, owner,
            // supplier, vehicle, advance deduction and subsidiary settings. This element itself
            // keeps only the type, the mission and the owner fields copied next.
            ExtendedInvoice = new ExtendedInvoiceWithUserDetails(invoice, category, Mission, paymentInstrument, project,
                locContext, companyCurrency, isUserAllowedToUse,
                owner, supplier, vehicle, deductedValueFromAdvance, companySubsidiaryConfigSettings: companySubsidiaryConfigSettings);
            // owner defaults to null. In that case SetOwnerData copies nothing, and every Owner*
            // property keeps its default value.
            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for sending data to server
        /// </summary>
        public ExportableElement(ExtendedInvoiceWithUserDetails extendedInvoice, UserAndLogin owner, ExtendedMission mission)
        {
            // The mission and owner are supplied separately from the invoice. This lets a caller
            // attach owner details that differ from whatever the invoice carries.
            Mission = mission;
            ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
            ExtendedInvoice = extendedInvoice;
            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for sending data to server
        /// </summary>
        public ExportableElement(ExtendedBooking extendedBooking, UserAndLogin owner, ExtendedMission mission)
        {
            Mission = mission;
            // With BookingUseType set, invoice-only properties such as Category, ValueToReimburse
            // or State return their fallbacks. The shared properties read ExtendedBooking instead.
            ExportableElementType = ExportableElementGroupeType.BookingUseType;

            ExtendedBooking = extendedBooking;

            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for mapping booking from DB
        /// </summary>
        public ExportableElement(Booking booking, UserAndLogin owner, ExtendedMission mission)
        {
            Mission = mission;
            ExportableElementType = ExportableElementGroupeType.BookingUseType;

            // The database booking is converted together with its owner. The same owner is then
            // copied into the Owner* properties, so both views agree.
            ExtendedBooking = new ExtendedBooking(booking, owner);

            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for a transaction without invoice
        /// </summary>
        public ExportableElement(ExtendedTransaction extendedTransaction, UserAndLogin owner, ExtendedMission mission)
        {
            Mission = mission;
            // ExtendedInvoice stays null here. TransactionInvoiceId and
            // TransactionInvoiceCategoryNameEn therefore read null, and GetIsTransaction returns
            // true.
            ExportableElementType = ExportableElementGroupeType.TransactionUseType;

            ExtendedTransaction = extendedTransaction;
            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for a transaction with an invoice about to be converted to an invoice
        /// </summary>
        public ExportableElement(ExtendedTransaction extendedTransaction, ExtendedInvoiceWithUserDetails invoice, UserAndLogin owner, ExtendedMission mission)
        {
            Mission = mission;
            // The type stays TransactionUseType even though an invoice is attached. Invoice-gated
            // properties such as Category or ValueToReimburse return fallbacks, while Id, Name,
            // Value and Currency read the transaction. Only the Transaction* properties that
            // target the invoice expose it.
            ExportableElementType = ExportableElementGroupeType.TransactionUseType;

            ExtendedTransaction = extendedTransaction;
            ExtendedInvoice = invoice;
            SetOwnerData(owner);
        }

        /// <summary>
        /// Used for SiggnedOut Mission from Admin
        /// </summary>
        public ExportableElement(Invoice invoice)
        {
            // No owner or mission is supplied. The Owner* properties keep their defaults and
            // Mission stays null.
            ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
            ExtendedInvoice = new ExtendedInvoiceWithUserDetails(invoice);
        }

        /// <summary>
        /// Used for SiggnedOut Mission from Admin
        /// </summary>
        public ExportableElement(ExtendedInvoice invoice)
        {
            // Unlike the Invoice overload above, this one also fills the owner fields. It derives
            // the owner from the invoice's company, or from Guid.Empty when Company_Id is null.
            ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
            ExtendedInvoice = new ExtendedInvoiceWithUserDetails(invoice);

            SetOwnerData(invoice.GetOwner(invoice.Company_Id ?? Guid.Empty));
        }




        #endregion

        #region MEthods
        /// <summary>
        /// A null argument is ignored, leaving both the type and the record unchanged. Switching to
        /// an invoice does not clear ExtendedBooking or ExtendedTransaction; they stay attached but
        /// the dispatching properties stop reading them.
        /// </summary>
        public void SetInvoice(ExtendedInvoiceWithUserDetails extendedInvoice)
        {
            if (extendedInvoice != null)
            {
                // The type is set together with the record, so the invoice-gated properties read
                // this invoice straight away.
                ExportableElementType = ExportableElementGroupeType.InvoiceUseType;
                ExtendedInvoice = extendedInvoice;
            }
        }

        /// <summary>
        /// Mirrors SetInvoice for bookings. Null is ignored, and any previously attached invoice
        /// stays in ExtendedInvoice but is no longer read by the gated properties.
        /// </summary>
        public void SetBooking(ExtendedBooking extendedBooking)
        {
            if (extendedBooking != null)
            {
                ExportableElementType = ExportableElementGroupeType.BookingUseType;
                ExtendedBooking = extendedBooking;
            }
        }

        #endregion

        #region Props
        /// <summary>
        /// Stored on the element itself, not forwarded to any record. With EmitDefaultValue off, it
        /// is left out of the serialized output while null.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? OcrGuestsNumber { get; set; }

        /// <summary>
        /// The discriminator that every dispatching property checks. The setter is internal, so
        /// code outside this assembly can change it only through SetInvoice, SetBooking or a
        /// constructor.
        /// </summary>
        [DataMember]
        public ExportableElementGroupeType ExportableElementType { get; internal set; }

        /// <summary>
        /// Read by the dispatching properties only when the type is BookingUseType; otherwise it
        /// may be null or left over from an earlier SetBooking.
        /// </summary>
        [DataMember]
        public ExtendedBooking ExtendedBooking { get; internal set; }

        /// <summary>
        /// Read by the shared properties when the type is TransactionUseType. It is also read by
        /// the Transaction* properties for any type, guarded by a null check.
        /// </summary>
        [DataMember]
        public ExtendedTransaction ExtendedTransaction { get; internal set; }

        /// <summary>
        /// Backs every invoice-gated property when the type is InvoiceUseType. For transaction
        /// elements it can also hold the attached invoice, which only the Transaction* properties
        /// read.
        /// </summary>
        [DataMember]
        public ExtendedInvoiceWithUserDetails ExtendedInvoice { get; internal set; }

        /// <summary>
        /// A plain stored value that SetOwnerData fills. It does not depend on the record type.
        /// </summary>
        [DataMember]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Stored on the element rather than in the record, so it survives SetInvoice and
        /// SetBooking switching the backing record.
        /// </summary>
        [DataMember]
        public ExtendedMission Mission { get; set; }

        /// <summary>
        /// This shape repeats for most properties below. Reads return the invoice's value only for
        /// InvoiceUseType and null otherwise; writes reach the invoice only for InvoiceUseType and
        /// are silently discarded for bookings and transactions.
        /// </summary>
        [DataMember]
        public Guid? Company_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Company_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Company_Id = value; } } }

        [DataMember]
        public Guid? Category_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Category_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Category_Id = value; } } }

        /// <summary>
        /// Returns null for bookings and transactions even when a transaction element carries an
        /// invoice with a category. TransactionInvoiceCategoryNameEn reads that category instead.
        /// </summary>
        [DataMember]
        public Category Category { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Category : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Category = value; } } }

        [DataMember]
        public Guid? Project_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Project_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Project_Id = value; } } }

        [DataMember]
        public Project Project
        {
            // Also backs GetProjectId, which therefore returns null for non-invoice elements.
            get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Project : null;
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Project = value; } } }

        [DataMember]
        public Guid? Vehicle_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Vehicle_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Vehicle_Id = value; } } }

        [DataMember]
        public Vehicle Vehicle
        {
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Vehicle : null; }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Vehicle = value; } }
        }

        [DataMember]
        public Guid? Supplier_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Supplier_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Supplier_Id = value; } } }

        [DataMember]
        public SupplierInDb Supplier
        {
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Supplier : null; }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Supplier = value; } }
        }

        [DataMember]
        public bool? ToReimburse { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ToReimburse : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ToReimburse = value; } } }

        [DataMember]
        public bool? IsBillable { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsBillable : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.IsBillable = value; } } }

        /// <summary>
        /// Read-only, and zero for non-invoice types. GetUnits returns one in the same case, so the
        /// two differ outside invoices.
        /// </summary>
        [DataMember]
        public decimal FullUnits { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.FullUnits : decimal.Zero; }

        /// <summary>
        /// The rate is stored on the invoice. For bookings and transactions it reads null, and
        /// assigning it does nothing.
        /// </summary>
        [DataMember]
        public decimal? ReimbursementRate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ReimbursementRate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ReimbursementRate = value; } } }

        [DataMember]
        public Guid? PaymentInstrument_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.PaymentInstrument_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.PaymentInstrument_Id = value; } } }

        [DataMember]
        public PaymentInstrument PaymentInstrument
        {
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.PaymentInstrument : null; }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.PaymentInstrument = value; } }
        }

        [DataMember]
        public Dictionary<string, string> CompanySubsidiaryConfigSettings
        {
            // For non-invoice types a new empty dictionary is built on every read. Entries added
            // to the returned dictionary are therefore not kept anywhere.
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CompanySubsidiaryConfigSettings : new Dictionary<string, string>(); }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CompanySubsidiaryConfigSettings = value; } }
        }

        [DataMember]
        public List<DuplicatedInvoiceDetails> Duplicates
        {
            // Like CompanySubsidiaryConfigSettings, non-invoice types get a fresh empty list on
            // each read, so additions to it are lost.
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Duplicates : new List<DuplicatedInvoiceDetails>(); }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Duplicates = value; } }
        }

        [DataMember]
        public List<BrokenRule> BrokenRules
        {
            // Non-invoice types always read an empty rule list, and any list assigned to them is
            // discarded.
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.BrokenRules : new List<BrokenRule>(); }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.BrokenRules = value; } }
        }

        /// <summary>
        /// Routed three ways: a booking's DateCreation, a transaction's TransactionDate, and
        /// otherwise the invoice. Any type other than booking or transaction falls to the invoice
        /// branch.
        /// </summary>
        [DataMember]
        public DateTime DateCreation { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.DateCreation : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.TransactionDate : ExtendedInvoice.DateCreation; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.DateCreation = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.TransactionDate = value; else ExtendedInvoice.DateCreation = value; } }

        /// <summary>
        /// The offset is kept only on invoices. Bookings and transactions read null.
        /// </summary>
        [DataMember]
        public double? DateUtcOffset { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DateUtcOffset : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DateUtcOffset = value; } } }

        /// <summary>
        /// The read never falls back to null for bookings or transactions. A transaction reports
        /// its TransactionDate and a booking reports its DateCreation, both wrapped as nullable.
        /// The setter writes only to invoices, so assigning a date on a booking or transaction has
        /// no effect.
        /// </summary>
        [DataMember]
        public DateTime? DateInvoice { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DateInvoice : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? new Nullable<DateTime>(ExtendedTransaction.TransactionDate) : new Nullable<DateTime>(ExtendedBooking.DateCreation); set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DateInvoice = value; } } }

        /// <summary>
        /// Routed three ways. The booking stores a nullable amount, while the transaction's
        /// non-nullable amount is lifted to nullable on read. Setting 42.5 on a transaction element
        /// stores 42.5 in ExtendedTransaction.Value.
        /// </summary>
        [DataMember]
        public decimal? Value { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Value : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? new Nullable<decimal>(ExtendedTransaction.Value) : ExtendedInvoice.Value; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Value = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType && value.HasValue) ExtendedTransaction.Value = value.Value; else ExtendedInvoice.Value = value; } }

        /// <summary>
        /// This and the value properties that follow are invoice-only. Reads on other types return
        /// null and writes to them are dropped.
        /// </summary>
        [DataMember]
        public decimal? ValueInLocalCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ValueInLocalCurrency : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ValueInLocalCurrency = value; } } }

        [DataMember]
        public decimal? ValueInCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ValueInCurrency : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ValueInCurrency = value; } } }

        [DataMember]
        public decimal? ValueToReimburse { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ValueToReimburse : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ValueToReimburse = value; } } }

        [DataMember]
        public decimal? ValueToReimburseComputed { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ValueToReimburseComputed : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ValueToReimburseComputed = value; } } }

        [DataMember]
        public decimal? DeductedValueFromAdvanceInInvoiceCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DeductedValueFromAdvanceInInvoiceCurrency : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DeductedValueFromAdvanceInInvoiceCurrency = value; } } }

        [DataMember]
        public decimal? DeductedValueFromAdvanceInLocalCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DeductedValueFromAdvanceInLocalCurrency : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DeductedValueFromAdvanceInLocalCurrency = value; } } }

        [DataMember]
        public decimal? DeductedValueFromAdvanceInCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DeductedValueFromAdvanceInCurrency : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DeductedValueFromAdvanceInCurrency = value; } } }

        [DataMember]
        public decimal? DeductedValueFromAdvance { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DeductedValueFromAdvance : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DeductedValueFromAdvance = value; } } }

        /// <summary>
        /// Reads zero for bookings and transactions, and assignments to them are dropped.
        /// </summary>
        [DataMember]
        public int AttachedFilesCount { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.AttachedFilesCount : 0; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.AttachedFilesCount = value; } } }

        /// <summary>
        /// Read-only. Guests are only counted on invoices, and other types report zero.
        /// </summary>
        [DataMember]
        public int GuestsCount { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GuestsCount : 0; }

        /// <summary>
        /// Nullable units read from the invoice. GetUnits and FullUnits are the non-null
        /// alternatives, each with its own fallback.
        /// </summary>
        [DataMember]
        public decimal? Units { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Units : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Units = value; } } }

        [DataMember]
        public string ValueStr
        {
            // Invoices supply their own formatted string. The other types build one here from
            // Value and Currency.
            get
            {
                if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) return ExtendedInvoice.ValueStr;
                else
                {
                    // The number pattern is chosen from the element's Currency, which for bookings
                    // and transactions comes from their own record.
                    string format = ViewModel.GetCurrencyFormatPattern(Currency);
                    // A null Value prints as zero. The culture comes from LocContext.UserLanguage,
                    // or from "FR" when the context or its language is null. If that lookup
                    // returns null, the current user's culture is used, and a null provider makes
                    // ToString use the thread's current culture.
                    return Value.GetValueOrDefault().ToString(format, BaseLocalizedResourceManager.GetCultureInfo(LocContext?.UserLanguage ?? "FR", null) ?? ViewModel.Current?.User?.GetCulture());
                }
            }
        }

        /// <summary>
        /// For non-invoice types the currency code is appended after a space. A ValueStr of "12,50"
        /// with Currency "EUR" gives "12,50 EUR".
        /// </summary>
        [DataMember]
        public string ValueStrWithCurrency { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ValueStrWithCurrency : ValueStr + " " + Currency; }

        /// <summary>
        /// Assignments reach only invoices. Other types always read false.
        /// </summary>
        [DataMember]
        public bool IsFromOcr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsFromOcr : false; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) ExtendedInvoice.IsFromOcr = value; } }

        /// <summary>
        /// Read-only. The explicit IWithIsPerdiem.IsPerdiem below returns this value.
        /// </summary>
        [DataMember]
        public bool IsPerDiem { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsPerDiem : false; }

        /// <summary>
        /// Read-only. The explicit IWithIsMileage.IsMileage below returns it, while GetIsMileage
        /// asks the invoice through a separate method.
        /// </summary>
        [DataMember]
        public bool IsMileage { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsMileage : false; }

        /// <summary>
        /// Photos exist only on invoices, so other types read false.
        /// </summary>
        [DataMember]
        public bool HasPhoto { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.HasPhoto : false; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.HasPhoto = value; } } }

        /// <summary>
        /// The booking stores a non-nullable Guid, so its value is wrapped on read. A null assigned
        /// to a booking is stored as Guid.Empty, and reading back then gives Guid.Empty instead of
        /// null.
        /// </summary>
        [DataMember]
        public Guid? User_Id { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? new Guid?(ExtendedBooking.User_Id) : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.User_Id : ExtendedInvoice.User_Id; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.User_Id = value ?? Guid.Empty; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.User_Id = value; else ExtendedInvoice.User_Id = value; } }

        /// <summary>
        /// Routed three ways. For elements built from a type alone, Id reads the empty booking's or
        /// invoice's default.
        /// </summary>
        [DataMember]
        public Guid Id { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Id : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.Id: ExtendedInvoice.Id; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Id = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.Id = value; else ExtendedInvoice.Id = value; } }

        /// <summary>
        /// A transaction's nullable mission id reads as Guid.Empty when absent. The setter always
        /// wraps its value, so this path never writes null into a transaction.
        /// </summary>
        [DataMember]
        public Guid Mission_Id { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Mission_Id : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.Mission_Id ?? Guid.Empty : ExtendedInvoice.Mission_Id; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Mission_Id = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.Mission_Id = new Nullable<Guid>(value); else ExtendedInvoice.Mission_Id = value; } }

        /// <summary>
        /// For transactions the name comes from the transaction's InvoiceName, not from any
        /// attached invoice.
        /// </summary>
        [DataMember]
        public string Name { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Name : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.InvoiceName : ExtendedInvoice.Name; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Name = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.InvoiceName = value; else ExtendedInvoice.Name = value; } }

        /// <summary>
        /// Routed three ways, with the same branch order as Name.
        /// </summary>
        [DataMember]
        public string Description { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Description : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.Description : ExtendedInvoice.Description; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Description = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.Description = value; else ExtendedInvoice.Description = value; } }

        /// <summary>
        /// Routed three ways. ValueStr and ValueStrWithCurrency use it to pick the number format
        /// and suffix for non-invoice types.
        /// </summary>
        [DataMember]
        public string Currency { get => ExportableElementType == ExportableElementGroupeType.BookingUseType ? ExtendedBooking.Currency : ExportableElementType == ExportableElementGroupeType.TransactionUseType ? ExtendedTransaction.Currency : ExtendedInvoice.Currency; set { if (ExportableElementType == ExportableElementGroupeType.BookingUseType) ExtendedBooking.Currency = value; else if (ExportableElementType == ExportableElementGroupeType.TransactionUseType) ExtendedTransaction.Currency = value; else ExtendedInvoice.Currency = value; } }

        /// <summary>
        /// Read-only. Non-invoice elements report null; the transaction's own state text is exposed
        /// separately as TransactionStateStr.
        /// </summary>
        [DataMember]
        public string StateStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.StateStr : null; }

        /// <summary>
        /// The merchant fields below exist only on invoices. Bookings and transactions read null
        /// and ignore assignments.
        /// </summary>
        [DataMember]
        public string MerchantVatNumber { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantVatNumber : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantVatNumber = value; } } }

        [DataMember]
        public string MerchantCountry { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantCountry : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantCountry = value; } } }

        [DataMember]
        public string MerchantInvoiceId { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantInvoiceId : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantInvoiceId = value; } } }

        [DataMember]
        public string MerchantCity { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantCity : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantCity = value; } } }

        [DataMember]
        public string MerchantZipCode { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantZipCode : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantZipCode = value; } } }

        [DataMember]
        public string MerchantAddress { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantAddress : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantAddress = value; } } }

        /// <summary>
        /// The OCR-read amount is kept beside Value on invoices. Other types read null.
        /// </summary>
        [DataMember]
        public decimal? OcrValue { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.OcrValue : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.OcrValue = value; } } }

        [DataMember]
        public InvoiceSource? Source { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.Source : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.Source = value; } } }

        [DataMember]
        public InvoiceUseType? UseType { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.UseType : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.UseType = value; } } }

        [DataMember]
        public DateTime? SubscriptionStartDate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SubscriptionStartDate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SubscriptionStartDate = value; } } }

        [DataMember]
        public DateTime? SubscriptionEndDate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SubscriptionEndDate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SubscriptionEndDate = value; } } }

        [DataMember]
        public string FileType { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.FileType : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.FileType = value; } } }

        [DataMember]
        public string MerchantName { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.MerchantName : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.MerchantName = value; } } }

        [DataMember]
        public string CustomFieldsStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CustomFieldsStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CustomFieldsStr = value; } } }

        [DataMember]
        public string CategoryExtraDataStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CategoryExtraDataStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CategoryExtraDataStr = value; } } }

        /// <summary>
        /// Bookings and transactions always report InvoiceState.Validated, and assigning a state to
        /// them has no effect.
        /// </summary>
        [DataMember]
        public InvoiceState State { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.State : InvoiceState.Validated; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.State = value; } } }

        [DataMember]
        public SubStatusEnum? SubStatus { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SubStatus : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SubStatus = value; } } }

        [DataMember]
        public SubscriptionTypeEnum? SubscriptionType { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SubscriptionType : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SubscriptionType = value; } } }

        /// <summary>
        /// Change-history attributes are tracked only for invoices. Other types read null.
        /// </summary>
        [DataMember]
        public HistoryAttributes LogInvoiceAttributes { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.LogInvoiceAttributes : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.LogInvoiceAttributes = value; } } }

        /// <summary>
        /// VAT details exist only as invoice text. The VAT methods further down return null or zero
        /// for other types on the same basis.
        /// </summary>
        [DataMember]
        public string VATStr
        {
            get { return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.VATStr : null; }
            set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.VATStr = value; } }
        }

        [DataMember]
        public string CoworkersStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CoworkersStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CoworkersStr = value; } } }

        /// <summary>
        /// This and the Owner* properties that follow are plain stored values filled by
        /// SetOwnerData. They do not depend on the record type, and they stay set when SetInvoice
        /// or SetBooking switches records.
        /// </summary>
        [DataMember]
        public string OwnerFullName { get; set; }

        [DataMember]
        public string OwnerFirstName { get; set; }

        [DataMember]
        public string OwnerLastName { get; set; }

        [DataMember]
        public string OwnerMail { get; set; }

        [DataMember]
        public string OwnerMailAlias { get; set; }

        [DataMember]
        public string OwnerCurrency { get; set; }

        [DataMember]
        public Guid? Manager_Id { get; set; }

        /// <summary>
        /// The six pay identifiers are copied one by one from the owner and are otherwise
        /// independent of each other.
        /// </summary>
        [DataMember]
        public string OwnerPayId { get; set; }

        [DataMember]
        public string OwnerPayId2 { get; set; }

        [DataMember]
        public string OwnerPayId3 { get; set; }

        [DataMember]
        public string OwnerPayId4 { get; set; }

        [DataMember]
        public string OwnerPayId5 { get; set; }

        [DataMember]
        public string OwnerPayId6 { get; set; }

        [DataMember]
        public ExternalUserType? OwnerExternalUserType { get; set; }

        [DataMember]
        public string OwnerVendor { get; set; }

        [DataMember]
        public string OwnerLocalCountry { get; set; }
        
        [DataMember]
        public string OwnerLocalCurrency { get; set; }

        /// <summary>
        /// Copied from the owner's IKRates_Id by SetOwnerData.
        /// </summary>
        [DataMember]
        public Guid? OwnerIKRatesId { get; set; }

        /// <summary>
        /// Computed once, at copy time, by SetOwnerData. It is not recalculated if the owner
        /// changes later.
        /// </summary>
        [DataMember]
        public bool IsOwnerManager { get; set; }

        [DataMember]
        public Guid? Reviewer_Id { get; set; }

        [DataMember]
        public UserType OwnerUserType { get; set; }

        [DataMember]
        public UserState UserState { get; set; }

        /// <summary>
        /// Holds the dictionary returned by the owner's GetConfigurationSettings at copy time.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> OwnerConfigurationSettings { get; set; }

        [DataMember]
        public decimal? VATAvgRate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.VATAvgRate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.VATAvgRate = value; } } }

        /// <summary>
        /// Read-only and taken from the invoice, unlike OwnerConfigurationSettings, which is stored
        /// here. Non-invoice types get a fresh empty dictionary on each read.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> OwnerValidationSettings { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.OwnerValidationSettings : new Dictionary<string, string>(); }

        /// <summary>
        /// Reads zero for non-invoice types.
        /// </summary>
        [DataMember]
        public long PhotoVersion { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.PhotoVersion : 0; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.PhotoVersion = value; } } }

        [DataMember]
        public string SignatureInfoStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SignatureInfoStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SignatureInfoStr = value; } } }

        [DataMember]
        public string UploadedFileId { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.UploadedFileId : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.UploadedFileId = value; } } }

        [DataMember]
        public string FileHash { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.FileHash : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.FileHash = value; } } }

        [DataMember]
        public Guid? InvoiceSource_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.InvoiceSource_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.InvoiceSource_Id = value; } } }

        [DataMember]
        public Guid? CreditSource_Id { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CreditSource_Id : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CreditSource_Id = value; } } }

        [DataMember]
        public decimal? DefaultRate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.DefaultRate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.DefaultRate = value; } } }

        [DataMember]
        public bool IsFromEmail { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsFromEmail : false; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.IsFromEmail = value; } } }

        [DataMember]
        public PhotoSource? PhotoSource { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.PhotoSource : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.PhotoSource = value; } } }

        [DataMember]
        public bool HasEmailAttachement { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.HasEmailAttachement : false; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.HasEmailAttachement = value; } } }

        [DataMember]
        public string UniqueExternalKey { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.UniqueExternalKey : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.UniqueExternalKey = value; } } }

        [DataMember]
        public string ImageFeaturesStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ImageFeaturesStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ImageFeaturesStr = value; } } }

        [DataMember]
        public string ImageFeaturesInfoStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ImageFeaturesInfoStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ImageFeaturesInfoStr = value; } } }

        [DataMember]
        public bool? HasPendingTransactions { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.HasPendingTransactions : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.HasPendingTransactions = value; } } }

        [DataMember]
        public DateTime? TransactionPendingEndDate { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.TransactionPendingEndDate : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.TransactionPendingEndDate = value; } } }

        [DataMember]
        public string SIIInformationStr { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SIIInformationStr : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SIIInformationStr = value; } } }

        /// <summary>
        /// Sync and creation versions are tracked only on invoices. Other types read zero and
        /// ignore writes.
        /// </summary>
        [DataMember]
        public long SyncVersion { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SyncVersion : 0; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SyncVersion = value; } } }

        [DataMember]
        public long CreationVersion { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CreationVersion : 0; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.CreationVersion = value; } } }

        /// <summary>
        /// Non-invoice types report the enum's default SyncState. That value is also what the
        /// IWithSyncState interface sees for them.
        /// </summary>
        [DataMember]
        public SyncState SyncState { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.SyncState : default(SyncState); set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.SyncState = value; } } }

        [DataMember]
        public string ItemizationResult { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.ItemizationResult : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.ItemizationResult = value; } } }

        /// <summary>
        /// The short id is an invoice field. Other types read null.
        /// </summary>
        [DataMember]
        public int? InvoiceIdShort { get => ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.InvoiceIdShort : null; set { if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType) { ExtendedInvoice.InvoiceIdShort = value; } } }

        #region ExtendedTransaction

        /// <summary>
        /// The guards in this region test ExtendedTransaction for null rather than checking the
        /// type. The setter assigns value.Value because the transaction's amount is non-nullable.
        /// </summary>
        [DataMember]
        public decimal? TransactionValue { get => ExtendedTransaction?.Value; set { if (ExtendedTransaction != null) ExtendedTransaction.Value = value.Value; } }

        [DataMember]
        public decimal? TransactionValueInCardCurrency { get => ExtendedTransaction?.ValueInCardCurrency; set { if (ExtendedTransaction != null) ExtendedTransaction.ValueInCardCurrency = value; } }

        [DataMember]
        public decimal? TransactionValueInLocalCurrency { get => ExtendedTransaction?.ValueInLocalCurrency; set { if (ExtendedTransaction != null) ExtendedTransaction.ValueInLocalCurrency = value; } }

        /// <summary>
        /// For transaction elements this is the same field that DateCreation and DateInvoice read.
        /// </summary>
        [DataMember]
        public DateTime? TransactionDate { get => ExtendedTransaction?.TransactionDate; set { if (ExtendedTransaction != null) ExtendedTransaction.TransactionDate = value.Value; } }

        /// <summary>
        /// A separate field from TransactionDate; it maps to the transaction's CreationDate.
        /// </summary>
        [DataMember]
        public DateTime? TransactionDateCreation { get => ExtendedTransaction?.CreationDate; set { if (ExtendedTransaction != null) ExtendedTransaction.CreationDate = value.Value; } }

        [DataMember]
        public decimal? TransactionValueInCurrency { get => ExtendedTransaction?.ValueInCurrency; set { if (ExtendedTransaction != null) ExtendedTransaction.ValueInCurrency = value; } }

        /// <summary>
        /// Read-only state text of the transaction. It is null when no transaction is attached.
        /// </summary>
        [DataMember]
        public string TransactionStateStr { get => ExtendedTransaction?.StateStr; }

        [DataMember]
        public string TransactionMerchantCountry { get => ExtendedTransaction?.MerchantCountry; set { if (ExtendedTransaction != null) ExtendedTransaction.MerchantCountry = value; } }

        [DataMember]
        public string TransactionMerchantName { get => ExtendedTransaction?.MerchantName; set { if (ExtendedTransaction != null) ExtendedTransaction.MerchantName = value; } }

        [DataMember]
        public string TransactionCardCurrency { get => ExtendedTransaction?.CardCurrency; set { if (ExtendedTransaction != null) ExtendedTransaction.CardCurrency = value; } }

        [DataMember]
        public string TransactionCardNumber { get => ExtendedTransaction?.CardNumber; set { if (ExtendedTransaction != null) ExtendedTransaction.CardNumber = value; } }

        [DataMember]
        public string TransactionAccountName { get => ExtendedTransaction?.AccountName; set { if (ExtendedTransaction != null) ExtendedTransaction.AccountName = value; } }

        /// <summary>
        /// Reads ExtendedInvoice whatever the type. For a transaction element carrying an invoice
        /// it gives the invoice's id, and for a plain invoice element it equals Id.
        /// </summary>
        [DataMember]
        public Guid? TransactionInvoiceId { get => ExtendedInvoice?.Id; set { if (ExtendedInvoice != null) ExtendedInvoice.Id = value.Value; } }

        /// <summary>
        /// Reads null when either the invoice or its category is missing. A write takes effect only
        /// when both exist.
        /// </summary>
        [DataMember]
        public string TransactionInvoiceCategoryNameEn { get => ExtendedInvoice?.Category?.Name_EN; set { if (ExtendedInvoice?.Category != null) ExtendedInvoice.Category.Name_EN = value; } }
        #endregion

        #endregion

        #region Mehods

        /// <summary>
        /// Copies the owner's details into this element's stored Owner* properties. A null owner
        /// leaves every existing Owner* value untouched.
        /// </summary>
        protected void SetOwnerData(UserAndLogin owner)
        {
            if (owner != null)
            {
                // Owner identity and names are copied first. Nothing here touches the backing
                // record, so this works the same for every type.
                OwnerId = owner.Id;
                OwnerFullName = owner.FullName;
                OwnerFirstName = owner.FirstName;
                OwnerLastName = owner.LastName;
                OwnerMail = owner.Mail;
                Manager_Id = owner.Manager_Id;
                OwnerMailAlias = owner.MailAlias;
                OwnerUserType = owner.UserType;
                OwnerCurrency = owner.Currency;
                OwnerPayId = owner.PayId;
                OwnerPayId2 = owner.PayId2;
                OwnerPayId3 = owner.PayId3;
                OwnerPayId4 = owner.PayId4;
                OwnerPayId5 = owner.PayId5;
                OwnerPayId6 = owner.PayId6;
                OwnerVendor = owner.Vendor;
                // Local country, local currency and configuration settings come from the owner's
                // methods at call time. Later changes to the owner are not reflected here.
                OwnerLocalCountry = owner.GetLocalCountry();
                OwnerLocalCurrency = owner.GetLocalCurrency();
                OwnerConfigurationSettings = owner.GetConfigurationSettings();
                OwnerExternalUserType = owner.ExternalUserType;
                Reviewer_Id = owner.Reviewer_Id;
                UserState = owner.UserState;
                // Passes the owner's own id, and the result is stored as a flag rather than
                // evaluated on demand.
                IsOwnerManager = owner.IsOwnerManager(owner.Id);
                OwnerIKRatesId = owner.IKRates_Id;
            }
        }

        /// <summary>
        /// Builds an owner from this element's data, then restores the contact, currency and
        /// external-type fields from the copies made by SetOwnerData.
        /// </summary>
        public UserAndLogin GetOwner(Guid companyId)
        {
            // Called in static form on purpose: inside this class, a plain GetOwner(companyId)
            // call would bind to this instance method and recurse. The extension builds the base
            // owner from the IInvoiceBase view of this element.
            UserAndLogin owner = IInvoiceBaseExtensions.GetOwner(this, companyId);
            // The returned owner's mail, alias, currency, vendor and external type are overwritten
            // with the values stored on this element. Empty stored values overwrite them too.
            owner.Mail = this.OwnerMail;
            owner.MailAlias = this.OwnerMailAlias;
            owner.Currency = this.OwnerCurrency;
            owner.Vendor = this.OwnerVendor;
            owner.ExternalUserType = this.OwnerExternalUserType;
            return owner;
        }

        /// <summary>
        /// Extra-data lookups exist only on invoices. Other types return null for any key.
        /// </summary>
        public string GetExtraDataByName(string firstKey, string secondKeyIfExists = null)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetExtraDataByName(firstKey, secondKeyIfExists) : null;
        }

        /// <summary>
        /// Copies another element's full name only when it is non-empty, so a blank source never
        /// erases a name already set here. The argument itself must not be null.
        /// </summary>
        public void SetOwnerFullName(ExportableElement invoice)
        {
            if (!string.IsNullOrEmpty(invoice.OwnerFullName))
                OwnerFullName = invoice.OwnerFullName;
        }

        /// <summary>
        /// Same rule as SetOwnerFullName, applied to the first name.
        /// </summary>
        public void SetOwnerFirstName(ExportableElement invoice)
        {
            if (!string.IsNullOrEmpty(invoice.OwnerFirstName))
                OwnerFirstName = invoice.OwnerFirstName;
        }

        /// <summary>
        /// Same rule as SetOwnerFullName, applied to the last name.
        /// </summary>
        public void SetOwnerLastName(ExportableElement invoice)
        {
            if (!string.IsNullOrEmpty(invoice.OwnerLastName))
                OwnerLastName = invoice.OwnerLastName;
        }

        /// <summary>
        /// Coworkers can be set only on invoices. For other types the list is ignored.
        /// </summary>
        public void SetCoworkers(List<Guest> coworkers)
        {
            if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType)
            {
                ExtendedInvoice.SetCoworkers(coworkers);
            }
        }

        /// <summary>
        /// This and the other VAT-object methods below return null for non-invoice types. Callers
        /// must handle a null VAT.
        /// </summary>
        public VAT GetVATInCurrency(string companyCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATInCurrency(companyCurrency, doRound) : null;
        }

        public VAT GetVATInLocalCurrency(string ownerCurrency, string companyCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATInLocalCurrency(ownerCurrency, companyCurrency, doRound) : null;
        }

        public VAT GetVATToReimburse(bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATToReimburse(doRound) : null;
        }

        public VAT GetVATIncurrencyToReimburse(string companyCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATIncurrencyToReimburse(companyCurrency, doRound) : null;
        }

        public VAT GetVATInLocalCurrencyToReimburse(string ownerCurrency, string companyCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATInLocalCurrencyToReimburse(ownerCurrency, companyCurrency, doRound) : null;
        }

        /// <summary>
        /// Returns decimal.Zero instead of null for non-invoice types, unlike the VAT-object
        /// methods above.
        /// </summary>
        public decimal GetVATValueInCurrency(string companyCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATValueInCurrency(companyCurrency, doRound) : decimal.Zero;
        }

        /// <summary>
        /// Non-invoice types always report true, whatever amounts are passed.
        /// </summary>
        public bool IsFlatRateNotReached(decimal? invoiceValueInCurrency, decimal? invoiceValueToReimburse)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsFlatRateNotReached(invoiceValueInCurrency, invoiceValueToReimburse) : true;
        }

        /// <summary>
        /// Like GetVATValueInCurrency, returns zero for bookings and transactions.
        /// </summary>
        public decimal GetVATValueInLocalCurrency(string userLocalCurrency)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVATValueInLocalCurrency(userLocalCurrency) : decimal.Zero;
        }

        /// <summary>
        /// Non-invoice types get a new empty dictionary. Changes to it are not kept.
        /// </summary>
        public Dictionary<Guid, string> GetCustomFields()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetCustomFields() : new Dictionary<Guid, string>();
        }

        /// <summary>
        /// Setting custom fields on a booking or transaction does nothing.
        /// </summary>
        public void SetCustomFields(Dictionary<Guid, string> customFields)
        {
            if (ExportableElementType == ExportableElementGroupeType.InvoiceUseType)
                ExtendedInvoice.SetCustomFields(customFields);
        }

        public bool GetIsAdvance()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetIsAdvance() : false;
        }

        /// <summary>
        /// Requires both the transaction type and an attached transaction. An element of
        /// transaction type with no ExtendedTransaction returns false.
        /// </summary>
        public bool GetIsTransaction()
        {
            return ExportableElementType == ExportableElementGroupeType.TransactionUseType && ExtendedTransaction != null;
        }

        /// <summary>
        /// The invoice answers with a nullable flag, and a null answer counts as false.
        /// </summary>
        public bool GetIsMileage()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetIsMileage().GetValueOrDefault() : false;
        }

        public bool HasPhotoAndIsImage()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.HasPhotoAndIsImage() : false;
        }

        /// <summary>
        /// GetIsInvoice, IsInvoiceUseType and IsMissionOrderUseType all ask the invoice itself.
        /// Passing the type check alone is not enough for them to return true.
        /// </summary>
        public bool GetIsInvoice()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetIsInvoice() : false;
        }

        public bool IsInvoiceUseType()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsInvoiceUseType() : false;
        }

        public bool IsMissionOrderUseType()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.IsMissionOrderUseType() : false;
        }

        /// <summary>
        /// The three GetVatClaimValue overloads forward their arguments unchanged to the invoice.
        /// Each returns decimal.Zero for non-invoice types.
        /// </summary>
        public decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal vatValue, decimal? claimRate, string vatClaimRatesStr, DateTime? dateInvoice, bool doRound = true, bool includeReiumbursementRate = true, bool isRecoverable = false)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVatClaimValue(accountingCountryCode, currency, vatValue, claimRate, vatClaimRatesStr, dateInvoice, doRound, includeReiumbursementRate, isRecoverable) : decimal.Zero;
        }

        public decimal GetVatClaimValue(string accountingCountryCode, string currency, VAT vat, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = null)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVatClaimValue(accountingCountryCode, currency, vat, category, dateInvoice, overrideClaimRate) : decimal.Zero;
        }

        public decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal vatValue, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = null, bool isPurchaseContext = false, bool includeReiumbursementRate = true, bool isRecoverable = false)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetVatClaimValue(accountingCountryCode, currency, vatValue, category, dateInvoice, overrideClaimRate, isPurchaseContext, includeReiumbursementRate, isRecoverable) : decimal.Zero;
        }

        /// <summary>
        /// The reimbursable amount in the target currency, or zero outside invoices.
        /// </summary>
        public decimal GetValueToReimburseInInvoiceCurrency(string toCurrency, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueToReimburseInInvoiceCurrency(toCurrency, doRound) : decimal.Zero;
        }

        /// <summary>
        /// The return type is nullable, but non-invoice types get decimal.Zero rather than null. A
        /// null can only come from the invoice.
        /// </summary>
        public decimal? GetValueHT(Dictionary<string, string> companySettings = null)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHT(companySettings) : decimal.Zero;
        }

        /// <summary>
        /// The value-HT variants from here on all forward their arguments to the invoice and return
        /// zero for other types.
        /// </summary>
        public decimal GetValueHTInCurrency(string companyCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHTInCurrency(companyCurrency, companySettings, doRound) : decimal.Zero;
        }

        public decimal GetValueHTInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHTInLocalCurrency(toCurrency, companySettings, doRound) : decimal.Zero;
        }

        public decimal GetValueHTToReimburseInInvoiceCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHTToReimburseInInvoiceCurrency(toCurrency, companySettings, doRound) : decimal.Zero;
        }

        public decimal GetValueHTToReimburseInCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHTToReimburseInCurrency(toCurrency, companySettings, doRound) : decimal.Zero;
        }

        public decimal GetValueHTToReimburseInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetValueHTToReimburseInLocalCurrency(toCurrency, companySettings, doRound) : decimal.Zero;
        }

        /// <summary>
        /// Tips are computed only for invoices. Other types return zero.
        /// </summary>
        public decimal GetTipsValue(VAT vat)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetTipsValue(vat) : decimal.Zero;
        }

        /// <summary>
        /// Returns one for non-invoice types, whereas FullUnits reads zero in the same case.
        /// </summary>
        public decimal GetUnits()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetUnits() : decimal.One;
        }

        /// <summary>
        /// Mileage details exist only on invoices. Other types return null.
        /// </summary>
        public MileageExpenses GetMileageExpenses()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetMileageExpenses() : null;
        }

        /// <summary>
        /// Per-diem details exist only on invoices. Other types return null.
        /// </summary>
        public PerDiem.PerDiemExpenses GetPerDiemExpenses()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetPerDiemExpenses() : null;
        }

        public Guid? GetCategoryIdIfNeeded()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.GetCategoryIdIfNeeded() : null;
        }

        /// <summary>
        /// Deserializes CategoryExtraDataStr into T. Non-invoice types return default(T), which is
        /// null for reference types.
        /// </summary>
        public T GetCategoryExtraData<T>()
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? CategoryExtraDataStr.FromSerializedString<T>() : default(T);
        }

        /// <summary>
        /// Reads Project_Id, so it returns null for bookings and transactions.
        /// </summary>
        public Guid? GetProjectId()
        {
            return Project_Id;
        }

        /// <summary>
        /// Bookings and transactions never allow a picker value to be set automatically.
        /// </summary>
        public bool CanAutoSetPickerValue(bool isNewItem, IEnumerable<IWithId> items)
        {
            return ExportableElementType == ExportableElementGroupeType.InvoiceUseType ? ExtendedInvoice.CanAutoSetPickerValue(isNewItem, items) : false;
        }

        /// <summary>
        /// Implemented explicitly because the class already has a property named IsMileage, and C#
        /// does not allow a method and a property with the same name in one class. It is reachable
        /// only through an IWithIsMileage reference.
        /// </summary>
        bool IWithIsMileage.IsMileage()
        {
            return IsMileage;
        }

        /// <summary>
        /// Implicit interface implementation with no name clash. It returns the same result as
        /// GetIsAdvance.
        /// </summary>
        public bool IsAdvance()
        {
            return GetIsAdvance();
        }

        /// <summary>
        /// Implemented explicitly for the same reason as IWithIsMileage.IsMileage above. It returns
        /// the IsPerDiem property, which is false for non-invoice types.
        /// </summary>
        bool IWithIsPerdiem.IsPerdiem() 
        { 
            return IsPerDiem; 
        }
        #endregion
    }
}
