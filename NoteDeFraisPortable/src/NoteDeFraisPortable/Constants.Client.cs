using System;
using System.Collections.Generic;
using System.Net;
using NoteDeFraisPortable.WebService.Api.Objects;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Settings of the server client (Bratera.Service.Client) and of the public API contracts.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// 4xx statuses with which the public API (Api.svc, BankingReseller.svc) answers a result
        /// body that the caller reads, instead of an error.
        /// </summary>
        public static readonly List<HttpStatusCode> FromApiHttpStatusCodeList = new List<HttpStatusCode>
        {
            HttpStatusCode.BadRequest,
            HttpStatusCode.Unauthorized,
            HttpStatusCode.Forbidden,
            HttpStatusCode.NotFound,
            HttpStatusCode.Conflict
        };

        /// <summary>
        /// Timeout of the calls that wait on a payment service provider.
        /// </summary>
        public static readonly TimeSpan PaymentServiceProviderTimeOut = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Name of the expense field (as in ExpenseResponse) behind each ExpenseModifiedFields flag.
        /// </summary>
        public static readonly Dictionary<ExpenseModifiedFields, string> ExpenseModifiedFieldsToExpenseField = new Dictionary<ExpenseModifiedFields, string>
        {
            { ExpenseModifiedFields.ExpenseName, "Name" },
            { ExpenseModifiedFields.ExpenseCategory, "Category" },
            { ExpenseModifiedFields.ExpenseDate, "DateInvoice" },
            { ExpenseModifiedFields.ExpenseDescription, "Description" },
            { ExpenseModifiedFields.ExpensePaymentInstrument, "PaymentInstrument" },
            { ExpenseModifiedFields.ExpenseProject, "Project" },
            { ExpenseModifiedFields.ExpenseValue, "Value" }
        };
    }
}
