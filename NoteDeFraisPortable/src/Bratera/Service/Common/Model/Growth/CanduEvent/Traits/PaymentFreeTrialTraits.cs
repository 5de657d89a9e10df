/*
 * Turns a stored payment free trial into display-ready traits: dates formatted in the user's
 * culture, months and days left, and the restriction, upgrade and opt-out state. The trial ends
 * six months after its start, and billing begins the day after that. A null trial leaves every
 * field at its default.
 */
using Bratera.Foundations.Globalization;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentFreeTrialTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "startDate")]
        public string StartDate;

        [DataMember]
        [JsonProperty(PropertyName = "expirationDate")]
        public string ExpirationDate;

        [DataMember]
        [JsonProperty(PropertyName = "monthsLeft")]
        public int MonthsLeft;

        [DataMember]
        [JsonProperty(PropertyName = "daysLeft")]
        public int DaysLeft;

        [DataMember]
        [JsonProperty(PropertyName = "firstBillingDate")]
        public string FirstBillingDate;

        [DataMember]
        [JsonProperty(PropertyName = "isRestricted")]
        public bool IsRestricted;

        [DataMember]
        [JsonProperty(PropertyName = "isUpgraded")]
        public bool IsUpgraded;

        [DataMember]
        [JsonProperty(PropertyName = "isOptedOut")]
        public bool IsOptedOut;

        public PaymentFreeTrialTraits()
        {}

        public PaymentFreeTrialTraits(PaymentFreeTrial paymentFreeTrial,
            string userLanguage, DateTime? utcNow)
        {
            if (paymentFreeTrial != null)
            {
                // Falls back to local DateTime.Now. The restriction check below reads utcNow
                // itself, not this value.
                DateTime currentDate = utcNow ?? DateTime.Now;
                CultureInfo cultureInfo = BaseLocalizedResourceManager.GetCultureInfo(userLanguage);
                string format = "d MMMM yyyy";
                DateTime expirationDate = paymentFreeTrial.FreeTrialStartDate.AddMonths(6);
                StartDate = paymentFreeTrial.FreeTrialStartDate.ToString(format, cultureInfo);
                ExpirationDate = expirationDate.ToString(format, cultureInfo);
                MonthsLeft = CalculateMonthsLeft(expirationDate, currentDate);
                // Counts whole days, truncated: 2.9 days left gives 2, and a past expiration gives
                // 0.
                DaysLeft = Math.Max((int) (expirationDate - currentDate).TotalDays, 0);
                FirstBillingDate = expirationDate.AddDays(1).ToString(format, cultureInfo);
                IsUpgraded = paymentFreeTrial.IsActivated;
                IsOptedOut = paymentFreeTrial.IsOptedOut;

                //In transition period, the isRestricted flag of the free Trial can't be bode
                //So we set the restricted status according our calcul for payment free trial restriction
                if((!paymentFreeTrial.IsRestricted && (utcNow > expirationDate)) 
                     || (paymentFreeTrial.IsRestricted && ( utcNow < expirationDate )))
                    IsRestricted = !paymentFreeTrial.IsRestricted;
                else
                    IsRestricted = paymentFreeTrial.IsRestricted;
            }
        }
        /// <summary>
        /// Counts calendar months to expiration, plus one for a remaining partial month. With day
        /// 10 now and day 15 three months ahead, the raw count is 3 and the result is 4. With day
        /// 20 now and day 10 three months ahead, the result stays 3. Any past expiration gives 0.
        /// </summary>
        private int CalculateMonthsLeft(DateTime expirationDate, DateTime currentDate)
        {
            int monthsLeft = (expirationDate.Year - currentDate.Year) * 12 + expirationDate.Month - currentDate.Month;
            return monthsLeft >= 0 && currentDate.Day < expirationDate.Day ? monthsLeft + 1 : Math.Max(0, monthsLeft);
        }
    }
}
