/*
 * Gathers the page names that navigation receives as string constants whose values equal their own
 * names, so callers pass a checked identifier and not a typed literal.
 */
namespace com.quadeVo
{
    /// <summary>
    /// The page names IBrateraNavigation.NavigateTo receives (the names its callers pass, e.g. "Main").
    /// </summary>
    public static class BrateraPages
    {
        /// <summary>
        /// Being const, each value is compiled into the calling code, so changing a value also
        /// means rebuilding every caller.
        /// </summary>
        public const string AddVirtualCardPage = "AddVirtualCardPage";
        public const string BookingsListPage = "BookingsListPage";
        public const string BrateraCardsPage = "BrateraCardsPage";
        public const string BrokenRulesListPage = "BrokenRulesListPage";
        public const string CardTransactionNotificationToAddInvoice = "CardTransactionNotificationToAddInvoice";
        public const string CompaniesListPage = "CompaniesListPage";
        public const string CompanyMissionPage = "CompanyMissionPage";
        /// <summary>
        /// ForgetPassword, ResetPassword and ResetPasswordNotAllowed are three separate names, each
        /// reaching its own page.
        /// </summary>
        public const string ForgetPassword = "ForgetPassword";
        public const string FormBotValidationSignup = "FormBotValidationSignup";
        /// <summary>
        /// The sign-up steps are named unevenly (FormOneClickSignup1, FormOneClickSignup2, then
        /// OneClickSignupPage3), and each value must match exactly the name that navigation looks
        /// up.
        /// </summary>
        public const string FormOneClickSignup1 = "FormOneClickSignup1";
        public const string FormOneClickSignup2 = "FormOneClickSignup2";
        public const string FormatSelector = "FormatSelector";
        public const string GoToAccessDelegatePage = "GoToAccessDelegatePage";
        public const string InvoicesProblems = "InvoicesProblems";
        public const string Login = "Login";
        /// <summary>
        /// Main is the name that callers use for the app's main page.
        /// </summary>
        public const string Main = "Main";
        public const string MileageAutoComplete = "MileageAutoComplete";
        public const string MissionInvoicesCarouselPage = "MissionInvoicesCarouselPage";
        public const string MissionOrderPage = "MissionOrderPage";
        public const string MissionOrdersListPage = "MissionOrdersListPage";
        public const string NotificationMessagesXamlForm = "NotificationMessagesXamlForm";
        public const string OneClickSignupPage3 = "OneClickSignupPage3";
        public const string ProjectSelector = "ProjectSelector";
        public const string ResetPassword = "ResetPassword";
        public const string ResetPasswordNotAllowed = "ResetPasswordNotAllowed";
        public const string TosPage = "TosPage";
        public const string VirtualCardsPage = "VirtualCardsPage";
        public const string WelcomePageCarousel = "WelcomePageCarousel";
    }
}
