/*
 * Listens to an attached Entry's TextChanged and keeps IsValid in step with the latest text,
 * unsubscribing again on detach.
 */
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Entry behaviour: valid while the entry holds some text.
    /// </summary>
    public class RequiredValidatorBehavior : Behavior<Entry>
    {
        public bool IsValid { get; private set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text counts as empty, so "   " is invalid; before the first edit
            // IsValid stays false.
            IsValid = !string.IsNullOrWhiteSpace(e.NewTextValue);
        }
    }
}
