/*
 * Produces the status label and tooltip text for a mission. The Submitted state is replaced by "in
 * validation" wording whenever a current validator is set. With a localization manager the text is
 * looked up by keys built from the state name; without one, English text or the enum name is
 * returned.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public static class MissionsHelpers
    {
        /// <summary>
        /// Example: Submitted with a validator id gives key mission.State.InValidation, while
        /// Submitted without one gives mission.State.Submitted.
        /// </summary>
        public static string GetInValidationStateStrIfNeeded(MissionState state, Guid? currentValidatorId, LocalizationManager locManager)
        {
            if (locManager is null)
            {
                return IsInValidationState(state, currentValidatorId)
                           ? "In validation"
                           : state.ToString();
            }

            return IsInValidationState(state, currentValidatorId)
                       ? locManager.GetLocalizedString("mission.State.InValidation")
                       : locManager.GetLocalizedString($"mission.State.{state.ToString()}");
        }

        public static string GetInValidationTooltipStrIfNeeded(MissionState state, Guid? currentValidatorId, LocalizationManager locManager)
        {
            if (locManager is null)
                return IsInValidationState(state, currentValidatorId)
                           ? "In validation"
                           : state.ToString();

            return IsInValidationState(state, currentValidatorId)
                       ? locManager.GetLocalizedString("mission.tooltip.InValidation")
                       : locManager.GetLocalizedString($"mission.tooltip.{state.ToString()}");
        }

        /// <summary>
        /// Extension method. Both conditions are required, so a validator id on any state other
        /// than Submitted returns false.
        /// </summary>
        public static bool IsInValidationState(this MissionState state, Guid? currentValidatorId)
        {
           return currentValidatorId.HasValue && state is MissionState.Submitted;
        }
    }
}
