/*
 * Reads and writes an item's configuration as a JSON string-to-string dictionary kept in
 * ConfigurationSettingsStr.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
  public static class IWithConfigurationExtensions
  {
    public static Dictionary<string, string> GetConfigurationSettings(this IWithConfiguration item)
    {
      // A null item or null string gives null instead of throwing.
      return item?.ConfigurationSettingsStr?.FromSerializedString<Dictionary<string, string>>(SerializationType.JSON);
    }

    public static Dictionary<string, string> GetConfigurationSettings(this IWithConfiguration item, IReadOnlyDictionary<string, string> defaultSettings)
    {
      // The stored settings, possibly null, are passed to WithDefaults with the given defaults.
      return item.GetConfigurationSettings().WithDefaults(defaultSettings);
    }

    /// <remarks>Please don't forget to update the corresponding object with the same values.</remarks>
    public static void SetConfigurationSettings(this IWithConfiguration item, Dictionary<string, string> configurationSettings)
    {
      // Replaces the whole stored string, so keys missing from the new dictionary are dropped.
      item.ConfigurationSettingsStr = configurationSettings.ToSerializedString(SerializationType.JSON);
    }
  }
}
