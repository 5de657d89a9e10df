/*
 * Carries the outcome of checking an element against a rule: a state, an optional budget with its
 * currency, the rule type, unit and intervals, and messages, all serialized as a data contract.
 * Each constructor passes title, message and localize to the base class and fills progressively
 * more fields. Most setters are internal, so outside the assembly they are set only through these
 * constructors or through deserialization. RuleWithAssignTagsInput pairs a rule with its
 * tag-assignment input under the rule's id.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Threading;
using Acr.UserDialogs;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common;
using Bratera.Common.Taxes;
using Bratera.Foundations.ExchangeRates;
using System.Collections.Concurrent;
using Bratera.Foundations.Globalization;

namespace NoteDeFraisPortable.Model
{
    #region RULES
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class RulesResult : AMessageAndTitle
    {
        [DataMember]
        public RulesResultState State { get; internal set; }

        [DataMember]
        public decimal? Budget { get; internal set; }

        [DataMember]
        public string Currency { get; internal set; } = null;

        [DataMember]
        public RuleType? RuleType { get; internal set; }

        [DataMember]
        public bool? AllowExceptions { get; internal set; }

        [DataMember]
        public RuleUnitEnum? RuleUnit { get; internal set; }

        [DataMember]
        public Guid Id { get; internal set; }

        [DataMember]
        public RuleIntervals RuleIntervals { get; set; }

        [DataMember]
        public decimal? AdjustedBudgetWithUnits { get; set; }

        [DataMember]
        public string ExtraMessage { get; set; }

        /// <summary>
        /// Not a DataMember, so it stays out of data-contract serialization and exists only on the
        /// in-memory instance.
        /// </summary>
        public CancellationToken? CancellationToken { get; set; }

        public bool HasBudget()
        {
            return Budget != null;
        }

        /// <summary>
        /// Scales Budget by units, with null units counting as one. Example: Budget 20 and units 3
        /// give 60; null units give 20. Returns null whenever there is no budget.
        /// </summary>
        public decimal? GetAvailableBudget(decimal? units)
        {
            return Budget == null ? null : (decimal?)(Budget.Value * (units ?? decimal.One));
        }

        /// <summary>
        /// Marked as the constructor Json.NET uses when deserializing; it leaves every property at
        /// its default.
        /// </summary>
        [JsonConstructor]
        public RulesResult()
        {
        }

        public RulesResult(RulesResultState state, string title, string message, bool localize = true)
            : base(title, message, localize)
        {
            State = state;
        }

        /// <summary>
        /// Shorthand that passes an empty title.
        /// </summary>
        public RulesResult(RulesResultState state, string message, bool localize = true)
            : this(state, "", message, localize)
        {
        }

        /// <summary>
        /// Overload with an id; AllowExceptions and RuleUnit stay null.
        /// </summary>
        public RulesResult(Guid id, RulesResultState state, string title, string message, decimal? budget, string currency, RuleType ruleType, bool localize = true)
            : base(title, message, localize)
        {
            Id = id;
            State = state;
            Budget = budget;
            RuleType = ruleType;
            Currency = currency;
        }

        /// <summary>
        /// Takes no id, so Id keeps its default value.
        /// </summary>
        public RulesResult(RulesResultState state, string title, string message, decimal? budget, string currency, RuleType ruleType, bool? allowExceptions, bool localize = true)
            : base(title, message, localize)
        {
            State = state;
            Budget = budget;
            RuleType = ruleType;
            AllowExceptions = allowExceptions;
            Currency = currency;
        }

        public RulesResult(Guid id, RulesResultState state, string title, string message, decimal? budget, string currency, RuleType ruleType, bool? allowExceptions, RuleUnitEnum? ruleUnit, bool localize = true, RuleIntervals ruleIntervals = null)
            : base(title, message, localize)
        {
            Id = id;
            State = state;
            Budget = budget;
            RuleType = ruleType;
            AllowExceptions = allowExceptions;
            RuleUnit = ruleUnit;
            Currency = currency;
            RuleIntervals = ruleIntervals;
        }

        /// <summary>
        /// The fullest overload: it adds the extra message and the budget already adjusted for
        /// units to the fields set by the overload above.
        /// </summary>
        public RulesResult(Guid id, RulesResultState state, string title, string message, decimal? budget, string currency, RuleType ruleType, bool? allowExceptions, RuleUnitEnum? ruleUnit, string extraMessage, decimal? adjustedBudgetWithUnits, bool localize = true, RuleIntervals ruleIntervals = null)
            : base(title, message, localize)
        {
            Id = id;
            State = state;
            Budget = budget;
            RuleType = ruleType;
            AllowExceptions = allowExceptions;
            RuleUnit = ruleUnit;
            Currency = currency;
            RuleIntervals = ruleIntervals;
            ExtraMessage = extraMessage;
            AdjustedBudgetWithUnits = adjustedBudgetWithUnits;
        }

        /// <summary>
        /// Builds a success result with an empty title and message and localize on, so IsSuccess is
        /// true for it.
        /// </summary>
        public static RulesResult Success()
        {
            return new RulesResult(RulesResultState.Success, string.Empty, true);
        }

        /// <summary>
        /// Depends only on State; the budget and messages do not affect it.
        /// </summary>
        public bool IsSuccess
        {
            get { return State == RulesResultState.Success; }
        }
    }


    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class RuleWithAssignTagsInput : IWithTagsAssignments, IWithId, IPersistentObject
    {
        /// <summary>
        /// Id is copied from rule.Id once at construction, so rule must not be null, and assigning
        /// a different Rule later does not update Id.
        /// </summary>
        public RuleWithAssignTagsInput(Rule rule, AssignTagsInput assignTagsInput)
        {
            Rule = rule;
            AssignTagsInput = assignTagsInput;
            Id = rule.Id;
        }

        [DataMember]
        public Rule Rule { get; set; }
        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }
        [DataMember]
        public Guid Id { get; set; }
    }
    #endregion
}
