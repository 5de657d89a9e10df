/*
 * Carries the data for one card invitation reminder: the user and issuer, the activation link, the
 * company name, an optional invitation date and its ReminderType.
 */
using System;

namespace NoteDeFraisPortable.Model.Card
{
    public class BrateraCardInvitationReminder
    {
        public Guid UserId { get; set; }
        public Guid IssuerId { get; set; }
        public string BrateraCardActivationLink { get; set; }
        public string CompanyName { get; set; }
        public DateTime? InvitationDate { get; set; }
        public ReminderType ReminderType { get; set; }
    }
}
