/*
 * Picks the row template for quick-send list items: an InvoicesToSend gets AcceptedInvoices or
 * DeclinedInvoices according to its IsAccepted flag.
 */
using Xamarin.Forms;
using XamlForms.Models;

namespace XamlForms.Utils.DataSelectors
{
    public class QuickSendItemDataSelector : DataTemplateSelector
    {
        public DataTemplate AcceptedInvoices { get; set; }
        public DataTemplate DeclinedInvoices { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is InvoicesToSend invoice)
            {
                if (invoice.IsAccepted)
                    return AcceptedInvoices;
                else
                    return DeclinedInvoices;
            }
            // Any other item type gets no template.
            return null;
        }
    }
}
