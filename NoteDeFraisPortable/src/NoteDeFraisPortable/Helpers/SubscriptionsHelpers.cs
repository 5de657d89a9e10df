/*
 * Computes the compensation owed on a subscription from dated configurations.
 * ComputeSubscriptionCompensation gets a rate from GetSubscriptionCompensationRate, which picks
 * the newest configuration covering the type and starting on or before the subscription start
 * date. It then chooses one of two rates by comparing the amount with a ceiling. Configurations
 * come either from a JSON string, with a fallback currency filled in, or from the built-in
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public static class SubscriptionsHelpers
    {
        /// <summary>
        /// Example: a value of 80 with rates [0.5, 0.75] and a ceiling of 100 gives 80 × 0.5 = 40.
        /// When no rate is found the rate is 0, so the result is 0.
        /// </summary>
        public static decimal ComputeSubscriptionCompensation(SubscriptionTypeEnum subscriptionType, DateTime subscriptionStartDate, decimal subscriptionValue, List<SubscriptionsConfiguration> subscriptionConfigurations)
        {
            decimal rate = GetSubscriptionCompensationRate(subscriptionConfigurations, subscriptionType, subscriptionStartDate, subscriptionValue);
            return subscriptionValue * rate;
        }

        public static decimal GetSubscriptionCompensationRate(List<SubscriptionsConfiguration> subscriptionConfigurations, SubscriptionTypeEnum subscriptionType, DateTime subscriptionStartDate, decimal value)
        {
            decimal rate = default;
            // Zero is the default rate. No configurations, no matching configuration, or a rate
            // table without exactly two entries all yield 0.
            if (subscriptionConfigurations.IsNullOrEmpty()) return rate;

            var subscriptionConfigForDateAndType = GetSubscriptionConfigByTypeAndDate(subscriptionConfigurations, subscriptionStartDate, subscriptionType);
            if (subscriptionConfigForDateAndType is null) return rate;

            // This lookup cannot miss, because GetSubscriptionConfigByTypeAndDate returns only
            // configurations whose dictionary contains this type.
            var subscriptionCompensationTable = subscriptionConfigForDateAndType.ConfigurationDictionary[subscriptionType];
            if (subscriptionCompensationTable.Rates != null && subscriptionCompensationTable.Rates.Length == 2)
            {
                // A value equal to CeilingAmount is not below it, so the ceiling itself already
                // gets the second rate.
                rate = value < subscriptionCompensationTable.CeilingAmount ? subscriptionCompensationTable.Rates[0] : subscriptionCompensationTable.Rates[1];
            }

            return rate;
        }

        public static List<SubscriptionsConfiguration> GetSubscriptionConfigurationsFromStr(string subscriptionConfigurationsStr, string currency = null)
        {
            var subscriptionConfigurations = SerializationHelpers.FromSerializedString<List<SubscriptionsConfiguration>>(subscriptionConfigurationsStr, SerializationType.Json);

            // The fallback currency is applied only when it is a valid currency, and only to
            // entries whose own currency is blank. Entries are modified in place.
            if (!subscriptionConfigurations.IsNullOrEmpty() && !string.IsNullOrWhiteSpace(currency) && CountriesManager.IsValidCurrency(currency))
            {
                foreach (var subscriptionsConfiguration in subscriptionConfigurations)
                {
                    if (string.IsNullOrWhiteSpace(subscriptionsConfiguration.Currency)) subscriptionsConfiguration.Currency = currency;
                }
            }

            return subscriptionConfigurations;
        }

        public static SubscriptionsConfiguration GetSubscriptionConfigByTypeAndDate(List<SubscriptionsConfiguration> subscriptionConfigurations, DateTime subscriptionStartDate, SubscriptionTypeEnum subscriptionType)
        {
            // Start years below 2018 never get a configuration. Among the configurations covering
            // the type that started on or before the date, the one with the latest StartDate wins.
            return subscriptionConfigurations.IsNullOrEmpty() || subscriptionStartDate.Year < 2018 ? null :
                subscriptionConfigurations.Where(config => config.ConfigurationDictionary.ContainsKey(subscriptionType) && subscriptionStartDate >= config.StartDate).OrderByDescending(config => config.StartDate).FirstOrDefault();
        }

        /// <summary>
        /// Builds a new list on each call, holding the two built-in configurations.
        /// </summary>
        public static List<SubscriptionsConfiguration> GetDefaultSubscriptionConfigurations()
        {
            return new List<SubscriptionsConfiguration>
            {
                SubscriptionDefaultConfigurations.SubscriptionConfiguration2018,
                SubscriptionDefaultConfigurations.SubscriptionConfiguration2019
            };
        }
    }
}
