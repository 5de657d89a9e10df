/*
 * Holds spending rules, optionally tied to a BudgetId: which kinds of payment are permitted,
 * allowed days, a daily time window, an amount limit with its period, a validity date and category
 * ids. The time window is stored as nullable tick counts. It is read and written through TimeSpan
 * properties that convert on each access.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.Payment
{
    public class PaymentConfigs : IWithId, IPersistentObject, IWithCategories
    {
        public PaymentConfigs()
        {
        }

        /// <summary>
        /// Sets every rule except BudgetId, AutoRenewalFrequency and CategoriesIdsStr, which stay
        /// null. The time parameters go through the TimeSpan setters and so end up stored as ticks.
        /// </summary>
        public PaymentConfigs(Guid id, bool? allowInternationalPay, bool? allowEcommercePayment, bool? allowATMWithdrawal, bool? nonMainCurrencyTransactions, DaysOfWeeks? allowedDays,
            TimeSpan? spendingStartTime , TimeSpan? spendingEndTime, decimal? limitAmount, SpendingLimitPeriod? limitPeriod, DateTime? validityDate, decimal? maximumAmountLimit = null)
        {
            Id = id;
            AllowInternationalPay = allowInternationalPay;
            AllowEcommercePayment = allowEcommercePayment;
            AllowATMWithdrawal = allowATMWithdrawal;
            NonMainCurrencyTransactions = nonMainCurrencyTransactions;
            AllowedDays = allowedDays;
            SpendingStartTime = spendingStartTime;
            SpendingEndTime = spendingEndTime;
            ValidityDate = validityDate;
            // A null limit becomes 60000, so SpendingAmountLimit is never null after this
            // constructor; a limit that is passed is kept as given.
            SpendingAmountLimit = limitAmount ?? 60000;
            // A null period becomes the enum's default (zero) value rather than null, so
            // SpendingLimitPeriod always has a value after this constructor.
            SpendingLimitPeriod = limitPeriod.GetValueOrDefault();
            MaximumSpendingAmountLimit = maximumAmountLimit;
        }

        /// <summary>
        /// Sets only the category ids string. Every other property keeps its default, so
        /// SpendingAmountLimit is null here rather than 60000.
        /// </summary>
        public PaymentConfigs(string categoriesIdsStr)
        {
            CategoriesIdsStr = categoriesIdsStr;
        }

        public Guid Id { get; set; }

        public Guid? BudgetId { get; set; }

        public decimal? SpendingAmountLimit { get; set; }

        public SpendingLimitPeriod? SpendingLimitPeriod { get; set; }
        
        public decimal? MaximumSpendingAmountLimit { get; set; }
        
        public bool? AllowInternationalPay { get; set; }

        public bool? AllowEcommercePayment { get; set; }

        public bool? AllowATMWithdrawal { get; set; }

        public bool? NonMainCurrencyTransactions { get; set; }

        public DaysOfWeeks? AllowedDays { get; set; }

        public AutoRenewalFrequency? AutoRenewalFrequency { get; set; }

        /// <summary>
        /// Backing value for SpendingStartTime. Its private setter means it changes only through
        /// that property.
        /// </summary>
        public long? SpendingStartTimeTicks { get; private set; }
        

        public long? SpendingEndTimeTicks { get; private set; }
        

        public DateTime? ValidityDate { get; set; }

        public string CategoriesIdsStr { get; set; }

        /// <summary>
        /// Converts to and from ticks on every access: a start of 09:30 is stored as
        /// 342,000,000,000 ticks, and setting null stores null.
        /// </summary>
        [NotPersisted]
        public TimeSpan? SpendingStartTime { get => SpendingStartTimeTicks != null ? TimeSpan.FromTicks(SpendingStartTimeTicks.Value) : (TimeSpan?)null; set => SpendingStartTimeTicks = value?.Ticks ; }

        [NotPersisted]
        public TimeSpan? SpendingEndTime { get => SpendingEndTimeTicks != null ? TimeSpan.FromTicks(SpendingEndTimeTicks.Value) : (TimeSpan?)null; set => SpendingEndTimeTicks = value?.Ticks; }
    }
}
