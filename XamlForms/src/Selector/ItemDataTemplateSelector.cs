/*
 * Chooses the list cell template for each bound item by its runtime type, with the checks run in a
 * fixed order and the first match winning. Each template is a settable property, so they are
 * supplied from outside, typically from markup.
 */
using Xamarin.Forms;
using NoteDeFraisPortable.Model;
using XamlForms.Models;

namespace XamlForms.Selector
{
    public class ItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CustomFieldValueTemplate { get; set; }
        public DataTemplate ProjectTemplate { get; set; }
        public DataTemplate PaymentInstrumentTemplate { get; set; }
        public DataTemplate SelectableItemTemplate { get; set; }
        public DataTemplate CompanyAutoCompleteTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is CustomFieldValue)
            {
                return CustomFieldValueTemplate;
            }

            if (item is Project)
            {
                return ProjectTemplate;
            }

            if (item is PaymentInstrument)
            {
                return PaymentInstrumentTemplate;
            }

            if (item is CompanyAutoCompleteUIModel)
            {
                return CompanyAutoCompleteTemplate;
            }

            // The ISelectable check comes after the specific types, so an item that is both one of
            // those types and ISelectable gets the more specific template.
            if (item is ISelectable)
            {
                return SelectableItemTemplate;
            }
            // Any item matching none of the checks, including null, falls back to this template.
            return DefaultTemplate;

        }
    }
}
