/*
 * Picks the status label and tooltip for a vehicle. The isActive flag and the combined
 * pro-vehicle/no-per-vehicle-workflow flag decide whether the stored state is shown or replaced by
 * Active, Approved or Disabled. With a localization manager the result is a resource key lookup;
 * without one it is an enum name.
 */
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public static class VehiclesHelpers
    {
        public static string GetStateStrIfNeeded(VehicleState state, LocalizationManager locManager, bool isActive, bool isProVehicleOrDoesNotHaveWorkFlowPerVehicle)
        {
            string stateKey;
            if (locManager is null)
            {
                // Without localization, an active vehicle under the combined flag shows Active
                // unless its state is Ready. An inactive vehicle shows Disabled whatever its
                // state.
                if (isActive) { return isProVehicleOrDoesNotHaveWorkFlowPerVehicle && state != VehicleState.Ready ? VehicleState.Active.ToString() : state.ToString(); }

                return VehicleState.Disabled.ToString();
            }

            // Active vehicles under the flag use the appBar keys, Ready or active. Every other
            // case uses vehicle.State keys.
            if (isProVehicleOrDoesNotHaveWorkFlowPerVehicle && isActive)
            {
                if (state == VehicleState.Ready)
                {
                    stateKey = "appBar.vehicle.Ready";
                }
                else
                {
                    stateKey = "appBar.vehicle.active";
                }

            }
            else
            {
                // Example: an inactive vehicle with the flag gives vehicle.State.Disabled. Without
                // the flag, the key comes from the stored state whether or not the vehicle is
                // active.
                if (isProVehicleOrDoesNotHaveWorkFlowPerVehicle) stateKey = $"vehicle.State.{(isActive ? VehicleState.Active.ToString() : VehicleState.Disabled.ToString())}";
                else stateKey = $"vehicle.State.{state.ToString()}";
            }
            return locManager.GetLocalizedString(stateKey);
        }

        public static string GetTooltipStrIfNeeded(VehicleState state, LocalizationManager locManager, bool isActive, bool isProVehicleOrDoesNotHaveWorkFlowPerVehicle)
        {
            string toolTipKey;
            if (locManager is null)
            {
                // Ready gets no special case in tooltips. Under the flag, active vehicles show
                // Active without localization but use the Approved key with it.
                if (isActive) { return isProVehicleOrDoesNotHaveWorkFlowPerVehicle ? VehicleState.Active.ToString() : state.ToString(); }

                return VehicleState.Disabled.ToString();
            }

            toolTipKey = "vehicle.tooltip.";

            if (isActive)
            {
                toolTipKey += isProVehicleOrDoesNotHaveWorkFlowPerVehicle ? VehicleState.Approved.ToString() : state.ToString();
            }
            else
            {
                // Inactive vehicles get vehicle.tooltip.Disabled regardless of the flag or state.
                toolTipKey += VehicleState.Disabled.ToString();
            }

            return locManager.GetLocalizedString(toolTipKey);
        }
    }
}
