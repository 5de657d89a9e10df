/*
 * Maps each InvoiceSource to the broader EventSource used for events. The five app sources
 * collapse to Mobile and the five sources from Travel through CustomImport collapse to Import.
 * Web, Email, Collector and API each keep a matching value.
 */
namespace NoteDeFraisPortable.Model
{
    public static class InvoiceSourceHelpers
    {
        public static EventSource GetEventSourceFromInvoiceSource(this InvoiceSource invoiceSource)
        {
            switch (invoiceSource)
            {
                case InvoiceSource.Android:
                case InvoiceSource.iOS:
                case InvoiceSource.WindowsPhone:
                case InvoiceSource.FlutterAndroidApp:
                case InvoiceSource.FlutterIosApp:
                    return EventSource.Mobile;

                case InvoiceSource.Web:
                    return EventSource.Web;

                case InvoiceSource.Email:
                    return EventSource.Email;

                case InvoiceSource.Collector:
                    return EventSource.Collector;

                case InvoiceSource.API:
                    return EventSource.API;

                case InvoiceSource.Travel:
                case InvoiceSource.Card:
                case InvoiceSource.Egencia:
                case InvoiceSource.TravelPerk:
                case InvoiceSource.CustomImport:
                    return EventSource.Import;

                // Any InvoiceSource not listed above, including a value added to the enum later,
                // falls to Unknown rather than failing.
                default:
                    return EventSource.Unknown;
            }
        }
    }
}
