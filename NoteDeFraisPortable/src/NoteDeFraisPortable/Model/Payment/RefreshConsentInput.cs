/*
 * Carries a consent URL together with the user and element ids it concerns.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class RefreshConsentInput
    {
        public string ConsentUrl { get; set; }
        public Guid UserId { get; set; }
        public Guid ElementId { get; set; }
    }
}
