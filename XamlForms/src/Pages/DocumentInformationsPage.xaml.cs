/*
 * Shows the signature and legal-archiving details of one document on a page. The constructor first
 * logs its four arguments as an analytics event and builds the XAML controls. It then sets the
 * static captions from localized strings and hands the same arguments to
 * FillSignatureInformations. That method parses the signature string and chooses between the
 * signed-document block, filled with values, and the unsigned-document message. The
 * legalStorageType field is written and read within that one call, and a tap on the home indicator
 * image navigates back.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Archiving;
using NoteDeFraisPortable.Model;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentInformationsPage : ContentPage
    {
        /// <summary>
        /// Derived from the signature's country in FillSignatureInformations; it holds the enum's
        /// default value until that method runs.
        /// </summary>
        private LegalStorageType legalStorageType;

        public DocumentInformationsPage(
           string signatureInfo,
           string invoiceId,
           bool isLegalArchived,
           bool isAttachedFile
       )
       {
           // Every argument is logged as a string; the two flags become "True" or "False" through
           // ToString.
           ViewModel.Current.Device.AppCenterTrackEvent(
               nameof(DocumentInformationsPage),
               new Dictionary<string, string>
               {
                   { "signatureInfo", signatureInfo },
                   { "invoiceId", invoiceId },
                   { "isLegalArchived", isLegalArchived.ToString() },
                   { "isAttachedFile", isAttachedFile.ToString() }
               }
           );

            // Must run before any named control is touched, because those fields are created here;
            // setting header earlier would hit a null reference.
            InitializeComponent();

            header.BackgroundColor = Constants.PrimaryColor;
            // Only the captions are set here; the matching value labels are filled by
            // FillSignatureInformations.
            lblTitle.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.documentDetailsModal.title");
            informationsForNotSignedDocument.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.documentDetailsModal.modalMessage.unsigned");
            lblInvoiceId.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.invoiceId");
            lblDate.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.signatureDate");
            lblDigitalizationSoftwareName.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.digitalizationSoftwareName");
            lblAppVersion.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.softwareVersionNumber");
            lblCommonName.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.commonName");
            lblOrganizationalUnit.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.organizationalUnit");
            lblOrganization.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.organization");
            lblCertificateSerialNumber.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.legalArchiving.serialNumber");

            // Runs after the captions, since it only toggles visibility and writes the value
            // labels.
            FillSignatureInformations(signatureInfo, invoiceId, isLegalArchived, isAttachedFile);

            // The image has no click event of its own, so a tap recognizer is attached and its
            // handler pops this page.
            TapGestureRecognizer tapImageGestureRecognizer = new TapGestureRecognizer();
            imgHomeIndicator.GestureRecognizers.Add(tapImageGestureRecognizer);

            tapImageGestureRecognizer.Tapped += (s, e) =>
            {
                ViewModel.NavigationService.GoBack();
            };
        }

        /// <summary>
        /// Both branches set the visibility of all three toggled elements, so calling this again
        /// with other data leaves a consistent layout.
        /// </summary>
        public void FillSignatureInformations(string signatureInfo,
            string invoiceId,
            bool isLegallyArchived,
            bool isAttachedFile
        )
        {
            SignatureInfo signatureInfoObject = ViewModel.Current.GetSignatureInfoObjectFromSignatureInfoStr(signatureInfo);
            // An unparsable string yields a null object, so a null country is passed to the
            // helper.
            string localCountry = signatureInfoObject?.LocalCountry;
            legalStorageType = BrateraLegalStorageHelpers.GetLegalStorageTypeFromCountryCode(localCountry);

            // The signed block needs a parsed signature and either the archived flag or a country
            // that maps to a storage type other than None. For example, a valid signature with
            // isLegallyArchived false and a country mapping to None still shows the unsigned
            // message.
            if (signatureInfoObject != null && (isLegallyArchived || legalStorageType != LegalStorageType.None))
            {
                // masquage du message de signature
                this.informationsForNotSignedDocument.IsVisible = false;

                // affichage des informations pour les documents signés
                this.informationsForSignedDocument.IsVisible = true;
                this.lblArchivedDocument.IsVisible = true;
                this.invoiceIdTxt.Text = invoiceId;

                // The helper picks a localization key from the storage type, both flags and the
                // country, and that key is then resolved to the displayed title.
                this.lblArchivedDocument.Text = ViewModel.Current.Localization.GetLocalizedString(
                    BrateraLegalStorageHelpers.GetArchivingLocalizationTitleKey(
                        this.legalStorageType,
                        isLegallyArchived,
                        isAttachedFile,
                        localCountry
                    )
                );

                // Passes the device's whole UTC offset (minutes of an offset such as +05:30
                // included) as it stood at the signature date, so a date signed before a
                // daylight-saving change keeps its hour. A null result leaves the date blank.
                DateTime? signatureDate = DateTimeExtension.GetDateWithOffset(signatureInfoObject.SignatureDate, TimeZoneInfo.Local.GetUtcOffset(signatureInfoObject.SignatureDate).TotalHours);
                // Formatted with the user's culture and the "f" pattern, and its first character
                // is uppercased.
                dateTxt.Text = signatureDate.HasValue
                    ? signatureDate.Value.ToLocalizedShortDateString(ViewModel.Current.User.GetCulture(), "f").UppercaseFirstChar()
                    : string.Empty;

                // Fetched once and reused as the fallback for each empty field below.
                string unknownCategory = ViewModel.Current.Localization.GetLocalizedString("category.unknown");
                // Each field below shows the fallback text only when its raw string is null or
                // empty.
                if (!string.IsNullOrEmpty(signatureInfoObject.CertificateSerialNumber))
                {
                    certificateSerialNumberTxt.Text = signatureInfoObject.CertificateSerialNumber;
                }
                else
                {
                    certificateSerialNumberTxt.Text = unknownCategory;
                }

                if (!string.IsNullOrEmpty(signatureInfoObject.SoftwareVersionName))
                {
                    appVersionTxt.Text = signatureInfoObject.SoftwareVersionName;
                }
                else
                {
                    appVersionTxt.Text = unknownCategory;
                }

                if (!string.IsNullOrEmpty(signatureInfoObject.DigitalizationSoftwareName))
                {
                    DigitalizationSoftwareNameTxt.Text = signatureInfoObject.DigitalizationSoftwareName;
                }
                else
                {
                    DigitalizationSoftwareNameTxt.Text = unknownCategory;
                }

                // When the subject string is present, the label takes whatever the parsed subject
                // gives, a null result included, and not the fallback.
                if (!string.IsNullOrEmpty(signatureInfoObject.CertificateSubjectStr))
                {
                    CertificateSubjectInfo certificateSubject = signatureInfoObject.GetCertificateSubject();
                    commonNameTxt.Text = certificateSubject?.CommonName;
                }
                else
                {
                    commonNameTxt.Text = unknownCategory;
                }

                // A single issuer string feeds two labels, organization and organizational unit,
                // and both fall back together when it is empty.
                if (!string.IsNullOrEmpty(signatureInfoObject.CertificateIssuerStr))
                {
                    CertificateIssuerInfo certificateIssuer = signatureInfoObject.GetCertificateIssuer();
                    organizationTxt.Text = certificateIssuer?.Organization;
                    organizationalUnitTxt.Text = certificateIssuer?.OrganizationalUnit;
                }
                else
                {
                    organizationTxt.Text = unknownCategory;
                    organizationalUnitTxt.Text = unknownCategory;
                }
            }
            else
            {
                // masquage des informations pour les documents signés
                this.informationsForSignedDocument.IsVisible = false;
                this.informationsForNotSignedDocument.IsVisible = true;
                this.lblArchivedDocument.IsVisible = false;
            }
        }
    }
}
