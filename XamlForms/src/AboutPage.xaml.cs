/*
 * Builds an about screen whose labels are filled from localized strings, and whose back indicator,
 * privacy, terms and support labels react to taps. The constructor records a tracking event, loads
 * the XAML, sets texts and visibility, and then attaches one shared tap recognizer to the three
 * link labels. A tap goes to OnlblClicked, which identifies the label by its text and opens an
 * embedded HTML policy, the terms page or a browser URL. GetPrivacyPolicyLink picks a policy URL
 * by user language, preferring links from a stored environment setting over built-in constants.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Helpers;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Static HTML policy that OnlblClicked shows in an in-app web view instead of an external
        /// link, but only for clients that pass the ViewModel's client check.
        /// </summary>
        private const string HTML_PRIVACY_POLICY = "<div class=\"container-scrobale h-450\" >    <h3>La politique de confidentialité </h3>    <p> Dans le cadre de la gestion des frais de ses salariés et de leurs imputations, votre Employeur, en sa qualité de responsable de traitement, est amené à collecter et traiter des données personnelles vous concernant, en conformité avec la loi n°78-17 du 6 janvier 1978 modifiée et au règlement (UE) n°2016/679 du 27 avril 2016(RGPD).        <br /> <br />        Les solutions informatiques des sociétés Bratera (application de gestion des frais) et Arkhineo (service de numérisation des factures et notes de frais - intervenant en qualité de sous-traitant) ont été retenues par votre Entreprise, qui reste seule gestionnaire de ses salariés et responsable des traitements de leurs données personnelles.        Ces données sont hébergées au sein de l’Union Européenne. Néanmoins, en cas de sollicitation du support d’Bratera, le traitement peut nécessiter un transfert de données en dehors de l’Union Européenne (Tunisie).        <br / > <br />        Les traitements concernent des données de dépenses, d’identification, de vie professionnelle (organisation d’appartenance, hiérarchie, contrat de travail, email professionnel...) et personnelle (IBAN) strictement nécessaires aux remboursements des frais engagés par les salariés.        <br / > <br />        Ces données sont conservées pendant la durée du contrat de travail et les durées de prescriptions applicables (l’IBAN est conservé le temps de la transaction). Sont destinataires de ces données les acteurs de la filière RH et votre ligne managériale.        <br / > <br />        Vous disposez, sur vos données personnelles, des droits d'accès, de rectification, d’opposition pour des motifs légitimes, d’effacement, de portabilité, et de limitation du traitement.    </p>    <h4>Pour ELRIVIO SA et ELRIVIO PEI: </h4>    <p> Pour toute information ou exercice de vos droits Informatique et Libertés sur les traitements de données personnelles gérés par ELRIVIO SA, vous pouvez vous adresser au Responsable RH ou à l’I2L (Interlocuteur Informatique& Libertés) de votre Entité.        <br / >        Vous pouvez également contacter le Délégué à la Protection des Données(DPO), par voie électronique à l’adresse suivante: dpo@company.example.    </p></div>";

        public AboutPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("AboutPage");

            // Must run before any named element such as lblAbout is touched, since the XAML fields
            // are assigned here.
            InitializeComponent();

            TapGestureRecognizer imgClickable = new TapGestureRecognizer();
            // Tapping the home indicator image goes back from this page through the shared
            // navigation service.
            imgClickable.Tapped += (s, e) => {
                ViewModel.NavigationService.GoBack();
            };
            imgHomeIndicator.GestureRecognizers.Add(imgClickable);


            lblAbout.Text = ViewModel.Current.Localization.GetLocalizedString("main.menu.about");
            lblVersion.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblVersion") + " : " + ViewModel.VersionName;
            lblDesc.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblDesc");
            // Shifts the logo up 50 units as a render transform, so the surrounding layout does
            // not move.
            imgLogo.TranslationY = -50;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Zero height together with hiding keeps the title from reserving space on iOS.
                lblAbout.HeightRequest = 0;
                lblAbout.IsVisible = false;
            }
            // The support link shows only when ShouldShowIntercom returns true, and a hidden label
            // receives no taps.
            lblSupport.IsVisible = ViewModel.Current.ShouldShowIntercom();
            lblSupport.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblSupport");
            lblPrivacy.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblPrivacy");
            lblGcu.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblGcu");
            lblCopyright.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblCopyringht", DateTime.UtcNow.Year);


            // One recognizer instance is shared by three labels, and the sender passed to
            // OnlblClicked tells them apart.
            TapGestureRecognizer imgClick = new TapGestureRecognizer();
            imgClick.Tapped += (s, e) => {
                OnlblClicked(s); 
            };
            lblPrivacy.GestureRecognizers.Add(imgClick);
            lblGcu.GestureRecognizers.Add(imgClick);
            lblSupport.GestureRecognizers.Add(imgClick);
        }
        //LabelClicked

        private object OnlblClicked(object sender)
        {
            // Labels are matched by comparing their displayed text with the same localized keys
            // the constructor used to set them, so both lookups must resolve identically. A label
            // whose text matches none of the keys falls through, and nothing happens.
            Label label = sender as Label;
            if (label.Text == ViewModel.Current.Localization.GetLocalizedString("about.form.lblPrivacy"))
            {
                // Chooses between the embedded HTML and an external URL from GetPrivacyPolicyLink.
                if (ViewModel.Current.IsElrivioClient())
                {
                    ViewModel.NavigationService.NavigateToHtmlWebView(HTML_PRIVACY_POLICY, ViewModel.Current.Localization.GetLocalizedString("about.form.lblPrivacy"));
                }
                else
                {
                    var url = new Uri(GetPrivacyPolicyLink());
                    ViewModel.NavigationService.NavigateToBrowser(url);
                }
            }
            else if (label.Text == ViewModel.Current.Localization.GetLocalizedString("about.form.lblGcu"))
            {
                ViewModel.NavigationService.NavigateTo("TosPage");
            }
            else if (label.Text == ViewModel.Current.Localization.GetLocalizedString("about.form.lblSupport"))
            {
                // The help address itself comes from localization, so it can differ per language.
                var url = new Uri(ViewModel.Current.Localization.GetLocalizedString("link.help"));
                ViewModel.NavigationService.NavigateToBrowser(url);
            }
            return null;
        }

        private string GetPrivacyPolicyLink()
        {
            // The language code is uppercased to match dictionary keys, so "fr" becomes "FR". Any
            // null step in the chain yields null, which falls back to English below.
            string userLanguage = ViewModel.Current?.User?.Language?.ToUpper();
            if (string.IsNullOrEmpty(userLanguage))
            {
                userLanguage = Constants.EnLanguage;
            }
            IReadOnlyDictionary<string, string> links = Constants.BrateraPrivacyPolicyByLanguage;

            // Custom environment settings are stored as a serialized string and deserialized on
            // each call. A missing setting gives a null environment and the built-in links.
            Bratera.Service.Common.Model.Environment.CompanyOrPartnerEnvironment environment =
                ViewModel.Current.Device.GetSetting(ApplicationSettings.CustomEnvironmentSettings)?.FromSerializedString<Bratera.Service.Common.Model.Environment.CompanyOrPartnerEnvironment>();

            LegalDocuments legals = environment?.LegalDocuments;

            // When the environment carries legal documents, they take precedence over the built-in
            // links, even if the user's language is missing there.
            if (legals != null)
            {
                // Lookup falls back to the English entry: with "DE" absent, the
                // Constants.EnLanguage link is returned.
                return legals.PrivacyPolicy.ContainsKey(userLanguage) ? legals.PrivacyPolicy[userLanguage] : legals.PrivacyPolicy[Constants.EnLanguage];
            }

            // Same fallback, applied to the built-in per-language table.
            return links.ContainsKey(userLanguage) ? links[userLanguage] : links[Constants.EnLanguage];

        }


    }


}
