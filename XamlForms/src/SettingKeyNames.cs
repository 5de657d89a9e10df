namespace XamlForms
{
    /// <summary>
    /// Keys of the device settings read by the pages.
    /// </summary>
    public static class SettingKeyNames
    {
        /// <summary>
        /// The serialized environment of the user's company or partner, when it has its own.
        /// </summary>
        public const string CustomEnvironment = ApplicationSettings.CustomEnvironmentSettings;
    }
}
