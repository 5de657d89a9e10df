using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Entry behaviour: valid while the entry's text is the same as the text of CompareToEntry.
    /// </summary>
    public class ConfirmPasswordBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty CompareToEntryProperty =
            BindableProperty.Create(nameof(CompareToEntry), typeof(Entry), typeof(ConfirmPasswordBehavior), null);

        private Entry entry;

        public Entry CompareToEntry
        {
            get { return (Entry)GetValue(CompareToEntryProperty); }
            set { SetValue(CompareToEntryProperty, value); }
        }

        public bool IsValid { get; private set; } = true;

        /// <summary>
        /// Compares the given password with the entry's text and keeps the result in IsValid.
        /// </summary>
        public bool IsValidPassword(string password)
        {
            IsValid = (password ?? string.Empty) == (entry?.Text ?? string.Empty);
            return IsValid;
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnEntryTextChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            IsValidPassword(CompareToEntry?.Text);
        }
    }
}
