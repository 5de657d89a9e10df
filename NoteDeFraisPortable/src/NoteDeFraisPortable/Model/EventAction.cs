/*
 * Two plain enums, both starting at None = 0: EventAction names kinds of action and EventSource
 * names their origins.
 */
namespace NoteDeFraisPortable.Model
{
    public enum EventAction
    {
        None,
        Start,
        Processing,
        End,
        Add,
        Delete,
        SendMail,
        Upload,
        ExceptionOrError,
        Update,
        Workflow,
        Warning,
        Login,
        Signup,
        SignupPrefill,
        Payment,
        Cancel,
        NewSubscription,
        BotDetection,
        CycleDetection,
        Retry,
        Webhook,
        Identify,
    }

    public enum EventSource
    {
        None,
        Backend,
        PublicAPI,
        Service,
        Web,
        Mobile,
        Integrations,
        Worker,
        GoogleMaps,
        Email,
        Collector,
        OCR,
        Payment,
        Sync,
        SocialAuth,
        Coupon,
        Intercom,
        Subscription,
        MicrosoftTeams,
        CustomFieldsGraph,
        LegalStorage,
        Translation,
        ExportToFinance,
        Import,
        /// <summary>
        /// API aliases PublicAPI (2), and Unknown and Default both equal None (0), so these names
        /// compare equal to their targets and add no new values.
        /// </summary>
        API = PublicAPI,
        Unknown = None,
        Default = None,
    }
}
