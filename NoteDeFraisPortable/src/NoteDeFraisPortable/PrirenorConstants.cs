namespace NoteDeFraisPortable
{
    public static class PrirenorConstants
    {
        /// <summary>
        /// Localization key of the product's name.
        /// </summary>
        public const string ProductName = "Prirenor.ProductName";
    }
}
