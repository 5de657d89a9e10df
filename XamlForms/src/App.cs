/*
 * Forms application class. It starts on a splash page and serves as the single factory for the
 * other pages. The Android side sets the screen size statically and asks the static Get... methods
 * for pages instead of calling page constructors itself, so those constructor signatures stay
 * behind this class. Every factory builds a new page on each call; only GetSplashPage may return
 * an existing one. Several factories pass an activity object through untouched so the page can
 * reach its host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using XamlForms.Models;
using XamlForms.Pages;
using XamlForms.Pages.Payment;
using XamlForms.Selector;

namespace XamlForms
{
    /// <summary>
    /// The Forms application that the Android launcher loads: it opens on the splash page. The
    /// activities build the other pages through the Get... factories.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Screen size in device-independent units, set by the launcher.
        /// </summary>
        public static int ScreenHeight { get; set; }

        /// <summary>
        /// Set alongside ScreenHeight; both stay 0 until the launcher assigns them.
        /// </summary>
        public static int ScreenWidth { get; set; }

        public App()
        {
            // The splash page is the first MainPage, which is what GetSplashPage later finds on
            // Current.
            MainPage = new SplashPage();
        }

        /// <summary>
        /// The splash page of the running App (a new one when the current application is not an
        /// App).
        /// </summary>
        public static SplashPage GetSplashPage() => Current?.MainPage as SplashPage ?? new SplashPage();

        /// <summary>
        /// All six arguments reach the LoginPage constructor in the same order.
        /// </summary>
        public static LoginPage GetLoginPage(Func<string, SSOSettings, string, Task> goToExternalLogin, string userTokenFromDeeplink, bool isSocialAuthError, string userMessage, object activity, bool cannotUseApp)
            => new LoginPage(goToExternalLogin, userTokenFromDeeplink, isSocialAuthError, userMessage, activity, cannotUseApp);

        public static ExternalLoginWebViewPage GetBrowserAppPage(string redirectPath) => new ExternalLoginWebViewPage(redirectPath);

        public static ForgotPasswordPage GetForgotPasswordPage() => new ForgotPasswordPage();

        /// <summary>
        /// The page constructor takes these flags in another order. isTemporaryLoginContext comes
        /// right after validationCode, and isPasswordExpiredContext moves after updateInput. A
        /// change to either signature must keep this mapping, since the bools would otherwise swap
        /// silently.
        /// </summary>
        public static ResetPasswordPage GetResetPasswordPage(string expirationDateInTicksStr, string validationCode, bool isPasswordExpiredContext, bool isTemporaryLoginContext, bool setLightSession, UpdateUserPasswordInput updateInput, object activity)
            => new ResetPasswordPage(expirationDateInTicksStr, validationCode, isTemporaryLoginContext, setLightSession, updateInput, isPasswordExpiredContext, activity);

        public static ResetPasswordNotAllowedPage GetResetPasswordNotAllowedPage(bool isNotAllowed) => new ResetPasswordNotAllowedPage(isNotAllowed);

        /// <summary>
        /// socialAuthPrefill is optional and null when omitted.
        /// </summary>
        public static OneClickSignupPage1 GetOneClickSignupPage1(bool isFromCarousel, UISocialAuth socialAuthPrefill = null) => new OneClickSignupPage1(isFromCarousel, socialAuthPrefill);

        public static OneClickSignupPage2 GetOneClickSignupPage2(OneClickSignUpResult oneClickSignUpResult) => new OneClickSignupPage2(oneClickSignUpResult);

        public static OneClickSignupPage3 GetOneClickSignupPage3() => new OneClickSignupPage3();

        public static BotValidationSignupPage GetBotValidationSignupPage(bool showMessage) => new BotValidationSignupPage(showMessage);

        public static TosPage GetTosPage() => new TosPage();

        public static AboutPage GetAboutPage() => new AboutPage();

        public static CustomizePage GetCustomizePage() => new CustomizePage();

        public static SwapAccountTabbedPage GetSwapAccountTabbedPage() => new SwapAccountTabbedPage();

        public static CountrySelectorPage GetCountrySelectorPage() => new CountrySelectorPage();

        public static CurrencySelectorPage GetCurrencySelectorPage() => new CurrencySelectorPage();

        public static FormatSelectorPage GetFormatSelectorPage(Guid missionId) => new FormatSelectorPage(missionId);

        public static AddContactPage GetAddContactPage(Contact contact) => new AddContactPage(contact);

        public static CoWorkerListPage GetCoWorkerList(Guid invoiceId, object activity) => new CoWorkerListPage(invoiceId, activity);

        public static GuestsPage GetGuestsPage(Guid invoiceId) => new GuestsPage(invoiceId);

        public static TransactionsListPage GetTransactionsList(Guid invoiceId, object activity) => new TransactionsListPage(invoiceId, activity);

        /// <summary>
        /// parentActivity is the third parameter here but the last one of the page constructor,
        /// after the two flags, which keep their order.
        /// </summary>
        public static AttachedFilesPage GetAttachedFilesPage(Guid objectId, string objectType, object parentActivity, bool objectIsReadOnly, bool objectIsNewItem)
            => new AttachedFilesPage(objectId, objectType, objectIsReadOnly, objectIsNewItem, parentActivity);

        /// <summary>
        /// Opens the viewer from a file path, with the PDF flag and path and the added photo type.
        /// </summary>
        public static InvoiceImageViewerPage GetInvoiceImageViewer(string imgPath, object parentActivity, Invoice invoice, bool newPdf, string pdfPath, string addedPhotoType)
            => new InvoiceImageViewerPage(imgPath, parentActivity, invoice, newPdf, pdfPath, addedPhotoType);

        /// <summary>
        /// Overload for an image given as a Uri, with only the activity and invoice.
        /// </summary>
        public static InvoiceImageViewerPage GetInvoiceImageViewer(Uri imgUri, object parentActivity, Invoice invoice) => new InvoiceImageViewerPage(imgUri, parentActivity, invoice);

        public static InvoiceDuplicationPage GetInvoiceDuplicationPage(Invoice invoiceToDuplicate, object activity) => new InvoiceDuplicationPage(invoiceToDuplicate, activity);

        public static DocumentInformationsPage GetDocumentInformationsPage(string signatureInfo, string invoiceId, bool isLegalArchived, bool isAttachedFile)
            => new DocumentInformationsPage(signatureInfo, invoiceId, isLegalArchived, isAttachedFile);

        public static NotificationMessagesPage GetNotificationMessagesPage(List<NotificationMessage> notificationMessages) => new NotificationMessagesPage(notificationMessages);

        /// <summary>
        /// vehicleType comes first here but third in the page constructor, after the address and
        /// source location; the two bools keep their order.
        /// </summary>
        public static MileageAutoCompletePage GetMileageAutoCompletePage(VehicleType vehicleType, GoogleMapsData addressToComplete, string sourceLocation, bool isForPerdiem, bool isForODMDeparture)
            => new MileageAutoCompletePage(addressToComplete, sourceLocation, vehicleType, isForPerdiem, isForODMDeparture);

        public static MileageCalculationDetailsPage GetMileageCalculationDetailsPage(MileageExpenses mileageExpenses, string mileageCurrency, MileageCalculationDetails mileageCalculationDetails, bool isReadOnly)
            => new MileageCalculationDetailsPage(mileageExpenses, mileageCurrency, mileageCalculationDetails, isReadOnly);

        /// <summary>
        /// These GenericSelectorPage overloads are told apart by argument types. Because both
        /// string and DateTime? accept null, a call whose first argument is a bare null is
        /// ambiguous with the date-range overload below and needs a cast.
        /// </summary>
        public static GenericSelectorPage GetGenericSelectorPage(string categoryId, DateTime? invoiceDate, List<CustomFieldValue> selectedCustomFieldValues)
            => new GenericSelectorPage(categoryId, invoiceDate, selectedCustomFieldValues);

        public static GenericSelectorPage GetGenericSelectorPage(DateTime? mileageDateFrom, DateTime? mileageDateTo, List<CustomFieldValue> selectedCustomFieldValues)
            => new GenericSelectorPage(mileageDateFrom, mileageDateTo, selectedCustomFieldValues);

        /// <summary>
        /// A lone null argument is ambiguous between this overload and the expiration-date one, so
        /// it needs a cast.
        /// </summary>
        public static GenericSelectorPage GetGenericSelectorPage(ItemSelectorViewModel itemSelectorViewModel) => new GenericSelectorPage(itemSelectorViewModel);

        public static GenericSelectorPage GetGenericSelectorPage(DateTime? virtualCardExpirationDate) => new GenericSelectorPage(virtualCardExpirationDate);

        /// <summary>
        /// dispatch, an action that runs another action, is handed to the page unchanged.
        /// </summary>
        public static QuickSendInvoicesToValidationViewPage GetQuickSendInvoicesPage(InvoicesToPrepare invoicesToPrepare, Action<Action> dispatch, object activity)
            => new QuickSendInvoicesToValidationViewPage(invoicesToPrepare, dispatch, activity);

        /// <summary>
        /// Both arguments are optional; from here the page's first constructor argument is always
        /// null.
        /// </summary>
        public static ValidateItemsPage GetItemsToValidatePage(int? selectedTabIndex = null, Guid? missionId = null) => new ValidateItemsPage(null, selectedTabIndex, missionId);

        public static MissionInvoicesCarouselPage GetValidateMissionPage() => new MissionInvoicesCarouselPage();

        /// <summary>
        /// Always opens the list with the constructor's first flag set to true.
        /// </summary>
        public static MissionsOrderListPage GetMissionsOrderListPage(object activity) => new MissionsOrderListPage(true, activity);

        public static MissionOrderPage GetMissionOrderPage(Guid? missionOrderId, bool isEmployeeContext) => new MissionOrderPage(missionOrderId, isEmployeeContext);

        /// <summary>
        /// Always passes true as the page's only constructor argument.
        /// </summary>
        public static VirtualCardsPage GetVirtualCardsPage() => new VirtualCardsPage(true);

        public static BrateraCardsPage GetBrateraCardsPage() => new BrateraCardsPage();

        public static HtmlWebViewPage GetHtmlWebViewPage(string htmlSource, string pageTitle) => new HtmlWebViewPage(htmlSource, pageTitle);

        public static WebViewPage GetWebViewPage(string targetUrl, Action onSessionEnded, string pageTitle) => new WebViewPage(targetUrl, onSessionEnded, pageTitle);

        public static RulesListPage GetRulesListPage() => new RulesListPage();

        /// <summary>
        /// The page lists the result's IgnoredElements; a null result leaves that list empty.
        /// </summary>
        public static InvoicesProblemsPage GetInvoicesProblemsPage(ElementsMultiOperationsResult<ModifiedInvoice> modifiedInvoicesInformation) => new InvoicesProblemsPage(modifiedInvoicesInformation);

        /// <summary>
        /// missionOrderId becomes the booking filter the page sends each time it appears.
        /// </summary>
        public static BookingsListPage GetBookingsListPage(Guid? missionOrderId) => new BookingsListPage(missionOrderId);

        public static WelcomeCarouselPage GetWelcomeCarouselPage() => new WelcomeCarouselPage();

        /// <summary>
        /// budgetSource only takes effect without an id, because only the request form sends it.
        /// </summary>
        public static VirtualCardPage GetVirtualCardPage(Guid? virtualCardId, AddBudgetSourceEnum budgetSource) => new VirtualCardPage(virtualCardId, budgetSource);
    }
}
