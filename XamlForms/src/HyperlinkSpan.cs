/*
 * Span that underlines itself and carries a tap recognizer whose command opens Url in the system
 * browser.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Underlined span that opens its Url in the browser when tapped.
    /// </summary>
    public class HyperlinkSpan : Span
    {
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkSpan), null);

        public HyperlinkSpan()
        {
            TextDecorations = TextDecorations.Underline;
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Url is read at tap time, so later binding changes apply. A null or blank
                    // value does nothing, and text that is not an absolute URI makes the Uri
                    // constructor throw inside the async command.
                    if (!string.IsNullOrWhiteSpace(Url))
                        await Browser.OpenAsync(new Uri(Url));
                })
            });
        }

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }
    }
}
