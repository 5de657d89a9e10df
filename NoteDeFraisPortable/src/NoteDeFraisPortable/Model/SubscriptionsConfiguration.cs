/*
 * Groups compensation tables by subscription type under a currency and a start date, and orders
 * configurations by that start date. Two built-in euro configurations, starting on the first day
 * of each year, are assembled from static dictionaries. Each dictionary holds a yearly, a monthly
 * and a weekly ceiling, and all of them use the same pair of rates, 0.6 and 0.5.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SubscriptionsConfiguration : IComparable
    {

        [DataMember]
        public Dictionary<SubscriptionTypeEnum,SubscriptionCompensationTable> ConfigurationDictionary { get; set; }
       
        [DataMember]
        public DateTime StartDate { get; set; }
         
        [DataMember]
        public String Currency { get; set; }

        public SubscriptionsConfiguration(String currency, DateTime startDate,Dictionary<SubscriptionTypeEnum, SubscriptionCompensationTable> subscriptionConfigurationDictionary)
        {
            Currency = currency;
            StartDate = startDate;
            ConfigurationDictionary = subscriptionConfigurationDictionary;
        }

        /// <summary>
        /// Anything that is not a SubscriptionsConfiguration, including null, compares as smaller,
        /// so this instance sorts after it. Otherwise the result follows StartDate alone, which
        /// means two configurations with the same date compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            SubscriptionsConfiguration subscriptionsConfiguration = obj as SubscriptionsConfiguration;
            if (subscriptionsConfiguration == null)
                return 1;

            return StartDate.CompareTo(subscriptionsConfiguration.StartDate);
        }
    }
    
    /// <summary>
    /// Static initializers run in textual order, so the dictionaries must stay above the
    /// configuration fields. If a configuration were declared first, it would capture null.
    /// </summary>
    public static class SubscriptionDefaultConfigurations
    {
        /// <summary>
        /// readonly fixes only the field reference; the dictionary and its tables stay mutable. The
        /// matching configuration holds this same instance, so changes here show there too. Monthly
        /// ceilings are the yearly ceiling divided by 12 and rounded to cents (1655.5 / 12 =
        /// 137.958, giving 137.96), and the weekly ceiling is the monthly one divided by 4 (137.96
        /// / 4 = 34.49).
        /// </summary>
        public static readonly Dictionary<SubscriptionTypeEnum,SubscriptionCompensationTable> DefaultSubscriptionConfigurationDictionay2018 = new Dictionary<SubscriptionTypeEnum, SubscriptionCompensationTable>()
     {
         {SubscriptionTypeEnum.Yearly, new SubscriptionCompensationTable(1655.5m, new decimal[]{0.6m,0.5m}) },
         {SubscriptionTypeEnum.Monthly, new SubscriptionCompensationTable(137.96m, new decimal[]{0.6m,0.5m}) },
         {SubscriptionTypeEnum.Weekly, new SubscriptionCompensationTable(34.49m , new decimal[]{0.6m,0.5m}) },

     };

        /// <summary>
        /// Follows the same derivation as the earlier table: 1688.5 / 12 = 140.708, giving 140.71
        /// monthly, and 140.71 / 4 = 35.1775, giving 35.18 weekly.
        /// </summary>
        public static readonly Dictionary<SubscriptionTypeEnum, SubscriptionCompensationTable> DefaultSubscriptionConfigurationDictionay2019 = new Dictionary<SubscriptionTypeEnum, SubscriptionCompensationTable>()
     {
         {SubscriptionTypeEnum.Yearly, new SubscriptionCompensationTable(1688.5m, new decimal[]{0.6m,0.5m}) },
         {SubscriptionTypeEnum.Monthly, new SubscriptionCompensationTable(140.71m, new decimal[]{0.6m,0.5m}) },
         {SubscriptionTypeEnum.Weekly, new SubscriptionCompensationTable(35.18m , new decimal[]{0.6m,0.5m}) },

     };

        public static readonly SubscriptionsConfiguration SubscriptionConfiguration2018 = new SubscriptionsConfiguration("EUR",new DateTime(2018,1,1), DefaultSubscriptionConfigurationDictionay2018);

        public static readonly SubscriptionsConfiguration SubscriptionConfiguration2019 = new SubscriptionsConfiguration("EUR", new DateTime(2019, 1, 1), DefaultSubscriptionConfigurationDictionay2019);
    }
}
