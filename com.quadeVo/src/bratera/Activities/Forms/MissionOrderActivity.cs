/*
 * Hosts the mission order form page in a portrait, single-top activity. OnCreate reads an optional
 * mission order id and an employee-context flag from the intent extras and loads the page. The
 * flag is kept in a field because OnBackPressed uses it to choose where to go. Going back clears
 * the projects and selected project held on the shared ViewModel, then opens either the mission
 * orders list or CompanyMissionPage at an index that depends on virtual card access.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using com.quadevo.bratera.Activities.Forms.Payment;
using Xamarin.Forms;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;
using XamlForms;

namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Theme = "@style/AppTheme.Bratera"
         , ScreenOrientation = ScreenOrientation.Portrait
         , LaunchMode = LaunchMode.SingleTop)]
    public class MissionOrderActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// Set from the IsEmployeeContext extra; it stays false when the extra is missing or isn't
        /// a true/false string.
        /// </summary>
        bool isEmployeeContext;

        public override void OnBackPressed()
        {            
            // Clears the projects and the selected project kept on the shared ViewModel, so they
            // don't outlive this form.
            ViewModel.Current.MissionOrderProjects = null;
            ViewModel.SelectedProjectFromXamlForms = null;
            if (isEmployeeContext)
            {
                ViewModel.NavigationService.NavigateTo("MissionOrdersListPage", null);
            }
            else if(ViewModel.Current.CompanyHasVirtualCards() && ViewModel.Current.CanAccessPage(Bratera.Service.Common.ModelExtensions.UserRightsEnum.UserRightVirtualCard))
            {
                //les cartes virtuelles sont index 2 s'il y a les billets de resa à droite
                ViewModel.NavigationService.NavigateTo("CompanyMissionPage", 2);
            }
            else
            {
                // Without virtual cards for the company or without the virtual card right, the
                // page argument is 1 instead of 2.
                ViewModel.NavigationService.NavigateTo("CompanyMissionPage", 1);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Guid missionOrderIdResult = Guid.Empty;
            bool parseSuccessMissionOrderId = false;
            if (Intent.HasExtra("MissionOrderId"))
            {
                // A missing or malformed id leaves the flag false, so the page opens with a null
                // id.
                parseSuccessMissionOrderId = Guid.TryParse(Intent.GetStringExtra("MissionOrderId"), out missionOrderIdResult);
            }

            bool.TryParse(Intent.GetStringExtra("IsEmployeeContext"), out isEmployeeContext);
            LoadPage(App.GetMissionOrderPage(parseSuccessMissionOrderId ? (Guid?)missionOrderIdResult : null, isEmployeeContext));
        }
    }
}
