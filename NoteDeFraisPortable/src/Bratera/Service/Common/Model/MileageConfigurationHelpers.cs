/*
 * Reads a list of mileage configurations from a serialized string and fills in a missing currency
 * and config source from the caller's values.
 */
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using System;
using System.Collections.Generic;

namespace Bratera.Service.Common.Model
{
    public static class MileageConfigurationHelpers
    {
        public static List<MileagesConfiguration> GetMileageConfigurations(string mileageConfigurationsStr, string currency = null, MileageConfigSourceEnum? mileageConfigSource = default)
        {
            // Any exception while reading or filling the list gives null instead of being thrown.
            try
            {
                var mileages = SerializationHelpers.FromSerializedString<List<MileagesConfiguration>>(mileageConfigurationsStr);
                if (mileages != null)
                {
                    foreach (var mileage in mileages)
                    {
                        // Null entries are skipped but stay in the returned list.
                        if (mileage != null)
                        {
                            // A caller currency is used only when the entry has none and the
                            // caller's value is not blank.
                            if (string.IsNullOrWhiteSpace(mileage.MileageConfigurationCurrency) && !string.IsNullOrWhiteSpace(currency))
                            {
                                mileage.MileageConfigurationCurrency = currency;
                            }
                            // An existing source is kept; otherwise the caller's value is used,
                            // which may itself be null.
                            mileage.MileageConfigSource = mileage.MileageConfigSource.HasValue ? mileage.MileageConfigSource.Value : mileageConfigSource;
                        }
                    }
                }
                return mileages;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
