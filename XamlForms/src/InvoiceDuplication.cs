/*
 * Prepares the form state for duplicating an invoice: the constructor reads the invoice held by
 * InvoiceDuplicationPage, classifies it by its mileage occurrence count, and sets default start
 * and end dates and the latest selectable date.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service.Common.Model.Mileages;
using System;
namespace XamlForms
{
    public class InvoiceDuplication
    {
        private readonly MileageExpenses mileageExpenses;
        public string Title { get; set; }
        public string Period { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime MaxDate { get; set; }
        public bool IsMultiOccurenceMileage { get; set; }
        public bool IsInvoiceOrSignleOccurenceMileage { get; set; }
        private Invoice invoice { get; set; }
        
        public InvoiceDuplication(string title)
        {
            // InvoiceDuplicationPage.InvoiceToDuplicate must be set before construction, because
            // the next line dereferences it without a null check.
            invoice = InvoiceDuplicationPage.InvoiceToDuplicate;
            mileageExpenses = invoice.GetMileageExpenses();
            IsMultiOccurenceMileage = mileageExpenses != null && mileageExpenses.Occurence > 1;
            // An Occurence of 0 leaves both flags false, so StartDate comes from GetStartPeriod
            // and EndDate stays null.
            IsInvoiceOrSignleOccurenceMileage = (mileageExpenses == null || mileageExpenses.Occurence == 1);
            Title = title;
            StartDate = (IsInvoiceOrSignleOccurenceMileage ? invoice.GetDateInvoice() : mileageExpenses?.GetStartPeriod(invoice.DateUtcOffset)) ?? DateTime.Now;
            if (IsMultiOccurenceMileage)
                EndDate = invoice.GetDateInvoice() ?? DateTime.Now;
            // Midnight at the start of tomorrow.
            MaxDate = DateTime.Today.Date.AddDays(1);
            Period = ViewModel.Current.Localization.GetLocalizedString("company.mission.period");
        }
    }
}
