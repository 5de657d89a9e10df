namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    /// <summary>
    /// Traits to send to candu each user to enable personalization
    /// see https://help.candu.ai/en/support/solutions/articles/47001122501-apper%C3%A7u-de-l-interface-de-gestion
    /// </summary>
    public static class CanduConstants
    {
        /// <summary>
        /// The month is written in full, so the output depends on the formatting culture.
        /// </summary>
        public const string DateFormat = "d MMMM yyyy";
        public const string DefaultEstimatedBill = "89 EUR";

        /// <summary>
        /// With 17 holders at 5 each, the cost is 85.
        /// </summary>
        public const int MinCardHoldersCount = 17;
        public const int BrateraCardPricePerHolder = 5;
    }
}
