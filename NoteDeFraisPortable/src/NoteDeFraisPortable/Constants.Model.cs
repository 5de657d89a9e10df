using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Values the domain model reads: filters, card dates, meals, mission states, tags and payment instruments.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Earliest date a filter bound may take (the smallest date the server's SQL dates hold).
        /// </summary>
        public static readonly DateTime MinDateInFilter = new DateTime(1753, 1, 1);

        /// <summary>
        /// Month and year of a payment card's expiry, as printed on cards.
        /// </summary>
        public const string ExpirationDateFormatForPayment = "MM/yy";

        /// <summary>
        /// Query parameter name of an external custom field code in a vanity url; no code has one yet.
        /// </summary>
        public static readonly Dictionary<string, string> ExternalCustomFieldCodeToQueryParamName = new Dictionary<string, string>();

        /// <summary>
        /// A meal whose time window holds this time of day is a lunch.
        /// </summary>
        public static readonly TimeSpan LunchTimeToIncludeMealTickets = new TimeSpan(12, 0, 0);

        /// <summary>
        /// Mission states in which the expense report can still be edited by its owner.
        /// </summary>
        public static readonly List<MissionState> NotReadOnlyMissionStates = new List<MissionState> { MissionState.Active, MissionState.ActiveForReviewerOrAdmin };

        /// <summary>
        /// Entities tags can be assigned to (those of TagUseTypeEnum: expenses, mileages, purchases, reports, users).
        /// </summary>
        public static readonly List<EntityTypeEnum> TaggableEntities = new List<EntityTypeEnum>
        {
            EntityTypeEnum.InvoiceAndFK, EntityTypeEnum.InvoiceOnly, EntityTypeEnum.FkOnly, EntityTypeEnum.PurchaseOnly, EntityTypeEnum.Report, EntityTypeEnum.User
        };

        /// <summary>
        /// Name of each built-in payment instrument by language (upper case code) and type; the
        /// app ships none, so names stay as the server gives them.
        /// </summary>
        public static readonly Dictionary<Tuple<string, PaymentInstrumentType>, string> PaymentInstrumentsByLanguage = new Dictionary<Tuple<string, PaymentInstrumentType>, string>();

        /// <summary>
        /// The built-in names of each payment instrument type, in every language (declared after
        /// PaymentInstrumentsByLanguage, which it is built from).
        /// </summary>
        public static readonly Dictionary<PaymentInstrumentType, List<string>> AllPaymentInstruments =
            PaymentInstrumentsByLanguage.GroupBy(name => name.Key.Item2).ToDictionary(names => names.Key, names => names.Select(name => name.Value).ToList());
    }
}
