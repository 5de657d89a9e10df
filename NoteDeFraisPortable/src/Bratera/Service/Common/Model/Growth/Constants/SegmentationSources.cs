namespace Bratera.Service.Common.Model.Growth.Constants
{
    /// <summary>
    /// List all possible sources that could lead to the creation of a segment for a user
    /// </summary>
    public static class SegmentationSources
    {
        /// <summary>
        /// Useful to track onboarding steps and start referential for a user
        /// </summary>
        public const string Default = "default";
        /// <summary>
        /// Mainly to track what step to show if an user start multi-onboarding
        /// </summary>
        public const string MultiOnboarding = "multi_onboarding";
        /// <summary>
        /// Track what is the right product to suggest to a user
        /// </summary>
        public const string PaymentRecommender = "payment_recommender";
    }
}
