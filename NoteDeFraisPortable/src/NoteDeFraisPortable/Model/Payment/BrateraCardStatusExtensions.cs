/*
 * Maps each BrateraCardStatus value to a display key string and to a StateStyle colour. Both
 * switches return null for any value they do not list.
 */
using NoteDeFraisPortable;

namespace NoteDeFraisPortable.Model.Payment
{
    public static class BrateraCardStatusExtensions
    {
        /// <summary>
        /// Returns "brateraCard.status." followed by the member's own name for each of the nine
        /// listed statuses; for example, Suspended gives "brateraCard.status.Suspended".
        /// </summary>
        public static string ToFriendlyString(this BrateraCardStatus status)
        {
            switch (status)
            {
                case BrateraCardStatus.InvitationSent:
                    return "brateraCard.status.InvitationSent";
                case BrateraCardStatus.Enabled:
                    return "brateraCard.status.Enabled";
                case BrateraCardStatus.Disabled:
                    return "brateraCard.status.Disabled";
                case BrateraCardStatus.Suspended:
                    return "brateraCard.status.Suspended";
                case BrateraCardStatus.BindingUserError:
                    return "brateraCard.status.BindingUserError";
                case BrateraCardStatus.WaitingForIdentityVerification:
                    return "brateraCard.status.WaitingForIdentityVerification";
                case BrateraCardStatus.Canceled:
                    return "brateraCard.status.Canceled";
                case BrateraCardStatus.Processing:
                    return "brateraCard.status.Processing";
                case BrateraCardStatus.Restricted:
                    return "brateraCard.status.Restricted";
                // Any unlisted value, including an integer cast to the enum, yields null rather
                // than a key, so callers must handle null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Groups the statuses into five colour names passed to StateStyle.GetStateStyleByColor.
        /// Several statuses share a colour: Suspended, BindingUserError and Restricted all map to
        /// red, and Disabled and Canceled both map to grey.
        /// </summary>
        public static StateStyle GetColor(this BrateraCardStatus status)
        {
            switch (status)
            {
                case BrateraCardStatus.Processing:
                    return StateStyle.GetStateStyleByColor("blue");
                case BrateraCardStatus.InvitationSent:
                case BrateraCardStatus.WaitingForIdentityVerification:
                    return StateStyle.GetStateStyleByColor("yellow");
                case BrateraCardStatus.Enabled:
                    return StateStyle.GetStateStyleByColor("green");
                case BrateraCardStatus.Suspended:
                case BrateraCardStatus.BindingUserError:
                case BrateraCardStatus.Restricted:
                    return StateStyle.GetStateStyleByColor("red");
                case BrateraCardStatus.Disabled:
                case BrateraCardStatus.Canceled:
                    return StateStyle.GetStateStyleByColor("grey");
                // Returns null for values outside the handled cases, so the result must be
                // null-checked before use.
                default:
                    return null;
            }
        }
    }
}
