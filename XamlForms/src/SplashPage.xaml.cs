/*
 * Shows the splash screen while the app starts, then picks the first page. The constructor logs a
 * tracking event, builds the XAML and queues logo loading and view model initialization on the
 * main thread. SplashPage_Loaded takes optional deeplink and shared-image callbacks and runs on
 * the main thread. It loads currencies, tries to log in, and routes to the terms, notification,
 * main, login or signup page. Routing reads navigation flags from ViewModel and clears some of
 * them. Previous-session memory warnings and crashes are then logged in the background.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebContracts;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils.Helpers;
using XamlForms.Pages;
using Image = Xamarin.Forms.Image;

namespace XamlForms
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("SplashPage");

            InitializeComponent();
            
            // The constructor returns before this work runs, because it is only queued and never
            // awaited.
            Device.BeginInvokeOnMainThread(async () => 
            { 
                await SetSplashImageAndInitViewModel();
            }); 
        }

        public async Task SplashPage_Loaded(Func<bool> navigateToDeeplink = null, bool isFromKilledApp = false, 
            Func<Task> handleSharedImage = null)
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                var currenciesHandler = await ViewModel.Current.GetOrInitializeCurrenciesHandler();

                // Login is attempted only after the currencies handler is ready, and every later
                // branch depends on its CanUseApp result.
                var loginResult = await ViewModel.Current.TryLogin(true);
                    
                Logger.Trace($"loginResult.CanUseApp: {loginResult.CanUseApp}");
               
                if (loginResult.CanUseApp)
                {
                    await ViewModel.Current.FetchAndStoreActiveMobileMarketingBanner();

                    // A deeplink callback that returns true has already navigated. In that case
                    // the terms page, the notification routes, Main and the shared image are all
                    // skipped.
                    if (navigateToDeeplink == null || !navigateToDeeplink())
                    {
                        // The terms page takes priority over any notification-driven navigation.
                        if (ViewModel.Current.CanDisplayTosPage(ViewModel.Current.User))
                            ViewModel.NavigationService.NavigateTo(nameof(TosPage), null);
                        else
                        {
                            Logger.Trace($"IsBrateraCardNotificationNavigation: {ViewModel.IsBrateraCardNotificationNavigation}");
                            
                            if (ViewModel.IsBrateraCardNotificationNavigation && ViewModel.InvoiceIdForNavigation != null)
                            {
                                Logger.Trace($"InvoiceIdForNavigation: {ViewModel.InvoiceIdForNavigation.Value}");
                                
                                // Data is synced before navigating so the target page sees current
                                // invoices. The page parameter pairs isFromKilledApp with the
                                // invoice id.
                                await ViewModel.Current.Sync(action => Device.BeginInvokeOnMainThread(action));
                                
                                ViewModel.NavigationService.NavigateTo("CardTransactionNotificationToAddInvoice", Tuple.Create(isFromKilledApp, ViewModel.InvoiceIdForNavigation));                                
                            }
                            else if (ViewModel.IsBrateraCardNotificationNavigation && (ViewModel.EmployeeBudgetIdForNavigation != null || ViewModel.IsBrateraCardRequestFirstBudgetNavigation))
                            {
                                await ViewModel.Current.Sync(action => Device.BeginInvokeOnMainThread(action));
                                
                                ViewModel.NavigationService.NavigateToBudget(ViewModel.EmployeeBudgetIdForNavigation, AddBudgetSourceEnum.RefundedTransactionOpen);
                                
                                // Clearing these flags after navigating stops a later call from
                                // repeating the same route.
                                ViewModel.EmployeeBudgetIdForNavigation = null;
                                ViewModel.IsBrateraCardRequestFirstBudgetNavigation = false;
                                ViewModel.IsBrateraCardNotificationNavigation = false;
                            }
                            else if (ViewModel.IsBrateraCardNotificationNavigation)
                            { 
                                await ViewModel.Current.Sync(action => Device.BeginInvokeOnMainThread(action));
                                
                                ViewModel.NavigationService.NavigateTo(nameof(VirtualCardsPage));
                                
                                ViewModel.IsBrateraCardNotificationNavigation = false;
                            }
                            else
                                ViewModel.NavigationService.NavigateTo("Main");
                        }
                        
                        // The shared image is handled after the page navigation, and only for a
                        // logged-in user whose deeplink did not navigate.
                        if (handleSharedImage != null)
                            await handleSharedImage();
                    }
                }
                else
                    await NavigateToWelcomePage();
                
                // Runs without awaiting so crash queries do not delay startup, and runs for both
                // logged-in and logged-out users.
                Task.Run(() => LogLastSessionEvents());
                
                Logger.Trace("App Started");
            });
        }

        async Task LogLastSessionEvents()
        {
            if(await Microsoft.AppCenter.Crashes.Crashes.HasReceivedMemoryWarningInLastSessionAsync())
                Logger.Trace("Application Recieved Memory Warning In Last Session");

            if (await Microsoft.AppCenter.Crashes.Crashes.HasCrashedInLastSessionAsync())
            {
                Logger.Trace("Application Crashed In Last Session");
                var crashReport = await Microsoft.AppCenter.Crashes.Crashes.GetLastSessionCrashReportAsync();
                // A crash flag can still come with no report, so the id and stack trace are logged
                // only when one is returned.
                if(crashReport != null)
                {
                    Logger.Trace("CrashReportId: " + crashReport.Id);
                    Logger.Trace(crashReport.StackTrace);
                }
            }
        }

        async Task NavigateToWelcomePage()
        {
            // Only a stored ReturningUser value that converts to true leads to Login. A missing
            // value or false sends new users to signup.
            if (ViewModel.Current.Device.GetSetting("ReturningUser") != null &&
                Convert.ToBoolean(ViewModel.Current.Device.GetSetting("ReturningUser")))
                ViewModel.NavigationService.NavigateTo("Login");
            else
                ViewModel.NavigationService.NavigateTo("FormOneClickSignup1");
        }
        
        async Task SetSplashImageAndInitViewModel()
        {
            // The logo is set first so the splash image shows while InitViewModel runs.
            await CompanyThemeHelpers.SetLogoFromThemeOrPartner(imgSplash, "LaunchScreen/SplashIcon.png");

            await ViewModel.Current.InitViewModel(null);
        }
    }    
}
