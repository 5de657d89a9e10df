/*
 * Optional criteria for a rule query, extending DateFilters, which receives the start and end
 * period dates. It covers rule identity (one id, an id list, external id strings), a name
 * substring, active state, and lists of invoice, applied-to, period, element, rule, interval and
 * category-rule types. It also covers budget and currency, rule order, user, tags, categories and
 * BringAll. Every constructor parameter defaults to null.
 */
using Bratera.Service;
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Utilisé pour insérer les filtres dans la query des rules, de manière à ne pas appeller
    /// un GetRulesByNameWithOrWithoutSubStr pour chaque filtre (ce qui rendait l'affichage
    /// de la fenêtre des rules très lent)
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class RuleFilters : DateFilters
    {
        /// <summary>
        /// Positional arguments follow this list: startPeriodDate and endPeriodDate are fourth and
        /// fifth and go to the base constructor before the body runs. ruleElementTypes is ninth,
        /// after periodTypes. Passing arguments by name avoids shifting one list type into another.
        /// </summary>
        public RuleFilters(
            Guid? id = null,
            string ruleNameSubString = null,
            bool? isActive = null,
            DateTime? startPeriodDate = null,
            DateTime? endPeriodDate = null,
            List<InvoiceType> invoiceTypes = null,
            List<AppliedTo> appliedTo = null,
            List<PeriodType> periodTypes = null,
            List<RuleElementType> ruleElementTypes = null,
            decimal? budget = null,
            string currency = null,
            List<RuleType> ruleTypes = null,
            long? ruleOrder = null,
            bool? bringAll = null,
            Guid? userId = null,
            bool? hasIntervalType = null,
            List<Guid> tagsIds = null,
            List<Guid> categoriesIds = null,
            List<CategoryRuleType> categoryRuleTypes = null,
            List<IntervalTypeEnum> ruleIntervalTypes = null,
            List<Guid> rulesIds = null,
            List<string> rulesExternalIds = null
            )
            : base(startPeriodDate, endPeriodDate)
        {
            // The base constructor has already stored the two dates; the assignments below set
            // only this class's members, so their order does not matter.
            Id = id;
            RuleNameSubString = ruleNameSubString;
            IsActive = isActive;
            InvoiceTypes = invoiceTypes;
            AppliedTo = appliedTo;
            PeriodTypes = periodTypes;
            Budget = budget;
            Currency = currency;
            RuleTypes = ruleTypes;
            RuleOrder = ruleOrder;
            BringAll = bringAll;
            RuleElementTypes = ruleElementTypes;
            UserId = userId;
            HasIntervalType = hasIntervalType;
            TagsIds = tagsIds;
            CategoriesIds = categoriesIds;
            CategoryRuleTypes = categoryRuleTypes;
            RuleIntervalTypes = ruleIntervalTypes;
            RulesIds = rulesIds;
            RulesExternalIds = rulesExternalIds;
        }


        /// <summary>
        /// A single Id sits alongside the RulesIds and RulesExternalIds lists. Each is set
        /// independently.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = false)]
        public string RuleNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }

        [DataMember(IsRequired = false)]
        public List<InvoiceType> InvoiceTypes { get; set; }

        [DataMember(IsRequired = false)]
        public List<AppliedTo> AppliedTo { get; set; }

        [DataMember(IsRequired = false)]
        public List<RuleElementType> RuleElementTypes { get; set; }

        [DataMember(IsRequired = false)]
        public List<PeriodType> PeriodTypes { get; set; }

        /// <summary>
        /// Budget and Currency are separate nullable members; either can be set without the other.
        /// </summary>
        [DataMember(IsRequired = false)]
        public decimal? Budget { get; set; }

        [DataMember(IsRequired = false)]
        public string Currency { get; set; }

        [DataMember(IsRequired = false)]
        public List<RuleType> RuleTypes { get; set; }

        [DataMember(IsRequired = false)]
        public long? RuleOrder { get; set; }

        /// <summary>
        /// BringAll is a nullable bool, so it can be unset, true or false.
        /// ProjectFilters.BringAllProjects, by contrast, defaults to false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? BringAll { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? UserId { get; set; }

        /// <summary>
        /// HasIntervalType is a separate nullable flag from the RuleIntervalTypes list, and the two
        /// are set independently.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? HasIntervalType { get; set; }

        [DataMember(IsRequired = false)]
        public List<IntervalTypeEnum> RuleIntervalTypes { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> TagsIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> CategoriesIds { get; set; }

        /// <summary>
        /// The category, rule and id lists keep the caller's list references, so later changes show
        /// in the filter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<CategoryRuleType> CategoryRuleTypes { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> RulesIds { get; set; }
        [DataMember(IsRequired = false)]
        public List<string> RulesExternalIds { get; set; }
    }
}
