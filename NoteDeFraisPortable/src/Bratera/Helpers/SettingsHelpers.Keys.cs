namespace Bratera.Helpers
{
    public static partial class SettingsHelpers
    {
        /// <summary>
        /// Keys of the user's configuration settings.
        /// </summary>
        public static class ConfigKeys
        {
            public const string DefaultWorkHomeDistance = "DefaultWorkHomeDistance";
        }

        /// <summary>
        /// Keys of the company's mileage settings.
        /// </summary>
        public static class MileageConfigKeys
        {
            public const string MileageDistanceUnit = "MileageDistanceUnit";
        }
    }
}
