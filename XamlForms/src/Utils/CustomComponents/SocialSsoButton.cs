/*
 * Adds a bindable Provider property to an ImageButton, so markup can state which sign-in provider
 * the button stands for.
 */
using NoteDeFraisPortable.Model.SocialSSO;
using Xamarin.Forms;

namespace XamlForms.Utils.CustomComponents
{
    /// <summary>
    /// Image button of a social sign-in provider (Google, LinkedIn, Apple).
    /// </summary>
    public class SocialSsoButton : ImageButton
    {
        /// <summary>
        /// Google is used when Provider is never set.
        /// </summary>
        public static readonly BindableProperty ProviderProperty =
            BindableProperty.Create(nameof(Provider), typeof(SocialSSoProviderType), typeof(SocialSsoButton), SocialSSoProviderType.Google);

        public SocialSSoProviderType Provider
        {
            get { return (SocialSSoProviderType)GetValue(ProviderProperty); }
            set { SetValue(ProviderProperty, value); }
        }
    }
}
