/*
 * Shows a Xamarin.Forms page of document information built from four intent extras: signature
 * info, invoice id, a legally-archived flag and an attached-file flag. When the base activity asks
 * for a restart, nothing is built.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    class DocumentInformationsActivity : AndroidFormsApplicationActivity
    {
        private Page documentInformationsPage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (this.shouldRestartApplication)
            {
                return;
            }
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            var keySignatureInfos = this.Intent.GetStringExtra("KeySignatureInfos");
            var invoiceId = this.Intent.GetStringExtra("KeyInvoiceId");
            // When the extra is absent, the archived flag is inferred from the signature info:
            // true when it is non-empty, false when it is null or empty.
            var isLegallyArchived = this.Intent.GetBooleanExtra("IsLegallyArchived", !string.IsNullOrEmpty(keySignatureInfos));
            var isAnAttachedFile = this.Intent.GetBooleanExtra("IsAnAttachedFile", false);
            
            this.documentInformationsPage = App.GetDocumentInformationsPage(keySignatureInfos, invoiceId, isLegallyArchived, isAnAttachedFile);
            LoadPage(this.documentInformationsPage);
        }
    }
}
