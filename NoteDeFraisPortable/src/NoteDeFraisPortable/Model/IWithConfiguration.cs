/*
 * Configuration settings kept as one string, ConfigurationSettingsStr.
 */
namespace NoteDeFraisPortable.Model
{
    public interface IWithConfiguration
    {
        string ConfigurationSettingsStr { get; set; }

    }
}
