namespace NoteDeFraisPortable
{
    public static class BrateraConstants
    {
        /// <summary>
        /// Localization key of the company's name.
        /// </summary>
        public const string CompanyName = "Bratera.CompanyName";
    }
}
