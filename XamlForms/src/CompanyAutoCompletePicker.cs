using System;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Company picker that the Android renderer shows as an auto-complete text field: Title holds
    /// the typed text and Items the suggestions.
    /// </summary>
    public class CompanyAutoCompletePicker : Picker
    {
        public EventHandler OnTextChangedAction;

        public EventHandler NotifyDataChanged;

        public Action SetHint;

        public Action OnUnfocus;

        public CompanyAutoCompletePicker()
        {
            Unfocused += (s, e) => OnUnfocus?.Invoke();
        }

        public void SetText(string text)
        {
            Title = text;
            SelectedIndex = Items.IndexOf(text);
        }
    }
}
