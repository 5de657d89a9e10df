/*
 * Supplies the two fixed choices for whether an invoice is a receipt, each pairing a localized
 * label with its boolean value, for lists that show items by Name.
 */
using Bratera.Service.Common;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    public class IsReceipt : IWithName
    {
        public bool value { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Built once, the first time the class is used, so the labels come from the localization
        /// ViewModel.Current holds at that moment and do not follow later language changes.
        /// </summary>
        public static List<IsReceipt> Options = new List<IsReceipt>() {
                new IsReceipt() { Name = ViewModel.Current.Localization.GetLocalizedString("invoice.form.isReceipt.optionInvoice"), value = false },
                new IsReceipt() { Name = ViewModel.Current.Localization.GetLocalizedString("invoice.form.isReceipt.optionReceipt"), value = true }
        };
    }
}
