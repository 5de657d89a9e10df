namespace XamlForms
{
    /// <summary>
    /// Keys of the device settings read by the pages.
    /// </summary>
    public static class ApplicationSettings
    {
        /// <summary>
        /// The serialized environment of the user's company or partner, when it has its own.
        /// </summary>
        public const string CustomEnvironmentSettings = "CustomEnvironment";
    }
}
