/*
 * A single filter choice, not flags, written to JSON by name. None is 0 and the rest number
 * implicitly from 1 to 18, so renaming a member breaks JSON and inserting one shifts stored
 * numbers.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [JsonConverter( typeof( StringEnumConverter ) )]
    public enum TypeToFilterBy
    {
        None = 0,
        ReimbursableInvoices,
        OnlyInvoices,
        SubscriptionInvoices,
        TicketRestaurant,
        PerdiemsOnly,
        NoPerdiems,
        NoTravelInvoices,
        OnlyTravelInvoices,
        NoBillableInvoices,
        OnlyBillableInvoices,
        OnlyBillableProjects,
        OnlyAdvances,
        OnlyMissionsOrder,
        OnlyInvoicesWithVirtualCard,
        AllInvoicesWithoutVirtualCard,
        MileageOnly,
        TransactionsOnly,
        SwanValidatedTransactionsOnly
    };
}
