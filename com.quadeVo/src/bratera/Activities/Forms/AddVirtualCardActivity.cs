/*
 * Hosts the virtual card form page in a portrait, single-top activity. OnCreate reads an optional
 * card id and a budget source from the intent extras, loads the page built by App and warns when
 * no network is available. Pressing back broadcasts a message first, then navigates to
 * CompanyMissionPage or to VirtualCardsPage, depending on whether the shared ViewModel is in the
 * card manager context.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using com.quadevo.bratera.Activities.Forms.Payment;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;
using NoteDeFraisPortable.WebContracts;

namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Theme = "@style/AppTheme.Bratera"
         , ScreenOrientation = ScreenOrientation.Portrait
         , LaunchMode = LaunchMode.SingleTop)]
    public class AddVirtualCardActivity : AndroidFormsApplicationActivity
    {       
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When the base class flags a restart, setup stops here, before Xamarin.Forms is
            // initialized or any page is loaded.
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, bundle);
            Guid virtualCardIdResult = Guid.Empty;
            bool parseSuccessVirtualCardId = false;           
            if (Intent.HasExtra("VirtualCardId"))
            {
                // A missing extra or a string that isn't a Guid leaves the flag false, so the page
                // gets a null id rather than Guid.Empty.
                parseSuccessVirtualCardId = Guid.TryParse(Intent.GetStringExtra("VirtualCardId"), out virtualCardIdResult);
            }

            // If the extra is absent or doesn't name an enum member, TryParse fails and
            // budgetSource keeps the enum's default value, zero.
            Enum.TryParse(Intent.GetStringExtra("AddBudgetSource"), out AddBudgetSourceEnum budgetSource);

            LoadPage(App.GetVirtualCardPage(parseSuccessVirtualCardId ? (Guid?)virtualCardIdResult : null, budgetSource));
            // The page is loaded even when offline; this check only shows an error message on top
            // of it.
            if (!ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                ViewModel.Current.Device.ShowMessage(ViewModel.Current.Localization.GetLocalizedString("error"), ViewModel.Current.Localization.GetLocalizedString("login.error.network"), this as Context);
            }
        }

        public override void OnBackPressed()
        {
            // Subscribers to OnVirtualCardsPageAppearing are notified before the base back
            // handling runs and before the navigation below.
            MessagingCenter.Send<object>(this, "OnVirtualCardsPageAppearing");
            base.OnBackPressed();
            if(ViewModel.Current.IsVirtualCardManagerViewContext)
            {
                // In the card manager context the page argument passed to CompanyMissionPage is 1.
                int cardIndexSelected = 1;
                ViewModel.NavigationService.NavigateTo("CompanyMissionPage", cardIndexSelected);
            }
            else
            {
                ViewModel.NavigationService.NavigateTo("VirtualCardsPage", null);
            }
        }
    }
}
