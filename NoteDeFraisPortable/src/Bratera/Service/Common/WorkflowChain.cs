/*
 * Describes a validation chain for one element as an ordered list of nullable validator ids, and a
 * subclass adds extra validators, skipped validators and a current validator id. Equality and
 * hashing are defined only in the base class and look only at that ordered list. As a result,
 * chains for different elements, or an extended chain and a plain one with the same list, compare
 * equal.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using Bratera.Foundations.DotNetExtensions;

namespace Bratera.Service.Common
{
    public class ExtendedWorkflowChain : WorkflowChain
    {
        public List<ExtendedValidator> AdditionalValidators { get; set; }
        public Guid CurrentValidatorId { get; set; }
        public List<ExtendedValidator> SkippedValidators { get; set; }

        public ExtendedWorkflowChain(Guid elementId, List<Guid?> partOneValidators, List<ExtendedValidator> additionalValidators, Guid? currentValidatorId, List<ExtendedValidator> skippedValidators)
            : base(elementId, partOneValidators)
        {
            AdditionalValidators = additionalValidators;
            // A null current validator id is stored as Guid.Empty because the property is not
            // nullable.
            CurrentValidatorId = currentValidatorId ?? Guid.Empty;
            SkippedValidators = skippedValidators;
        }
    }

    public class WorkflowChain
    {
        public Guid ElementId { get; set; }
        public List<Guid?> PartOneValidators { get; set; }

        public WorkflowChain(Guid elementId, List<Guid?> partOneValidators)
        {
            ElementId = elementId;
            PartOneValidators = partOneValidators;
        }

        /// <summary>
        /// Order-sensitive hash over the validator list, ignoring ElementId so that chains of
        /// different elements with the same validators collide and compare equal. A null list
        /// and an empty list both hash to 17.
        /// </summary>
        public override int GetHashCode()
        {
            if (PartOneValidators == null) return 17;

            int seed = 17;

            foreach (var item in PartOneValidators)
            {
                // For example, the list [a, null] gives 23 * (23 * 17 + hash(a)) + 0, since a null
                // entry adds 0 while still shifting the running value.
                seed = 23 * seed + (item != null ? item.GetHashCode() : 0);
            }

            return seed;
        }

        public override bool Equals(object obj)
        {
            var objAsWorkflowChain = obj as WorkflowChain;
            if (objAsWorkflowChain == null) return false;

            // A null list and an empty list count as equal here, and their hash codes match
            // (both 17).
            if (objAsWorkflowChain.PartOneValidators.IsNullOrEmpty() && PartOneValidators.IsNullOrEmpty()) return true;
            // This check is reached only when at least one list is non-empty, so a null list
            // cannot equal the other one.
            if (objAsWorkflowChain.PartOneValidators == null || PartOneValidators == null) return false;
            if (objAsWorkflowChain.PartOneValidators.Count != PartOneValidators.Count) return false;

            for (int index = 0; index < PartOneValidators.Count; index++)
            {
                var validatorLocal = PartOneValidators[index];
                var validatorBase = objAsWorkflowChain.PartOneValidators[index];

                if (validatorLocal == null && validatorBase != null) return false;
                // Entries are compared position by position, so the same ids in a different order
                // are unequal. Two nulls at the same position match, and non-null Guid? values are
                // compared by value.
                if (validatorLocal != null && validatorBase == null ||
                    (validatorLocal != null && validatorBase != null && validatorLocal != validatorBase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
