/*
 * Maps PhysicalCardStatus values to display key strings and StateStyle colours, returning null for
 * any value a switch does not list.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public static class PhysicalCardStatusExtensions
    {
        /// <summary>
        /// Reuses BrateraCardStatus key names: Activated gives the Enabled key and Canceled gives
        /// the Disabled key, while ToActivate has a key of its own.
        /// </summary>
        public static string ToFriendlyString(this PhysicalCardStatus physicalCardStatus)
        {
            switch (physicalCardStatus)
            {
                case PhysicalCardStatus.ToActivate:
                    return "brateraCard.status.ToActivate";
                case PhysicalCardStatus.Activated:
                    return "brateraCard.status.Enabled";
                case PhysicalCardStatus.Suspended:
                    return "brateraCard.status.Suspended";
                case PhysicalCardStatus.Canceled:
                    return "brateraCard.status.Disabled";
                default:
                    return null;
            }
        }

        public static StateStyle GetColor(this PhysicalCardStatus physicalCardStatus)
        {
            switch (physicalCardStatus)
            {
                case PhysicalCardStatus.ToActivate:
                    return StateStyle.GetStateStyleByColor("yellow");
                case PhysicalCardStatus.Activated:
                    return StateStyle.GetStateStyleByColor("green");
                // Here Suspended shares grey with Canceled, whereas a suspended BrateraCardStatus
                // is shown in red.
                case PhysicalCardStatus.Suspended:
                case PhysicalCardStatus.Canceled:
                    return StateStyle.GetStateStyleByColor("grey");
                default:
                    return null;
            }
        }
    }
}
