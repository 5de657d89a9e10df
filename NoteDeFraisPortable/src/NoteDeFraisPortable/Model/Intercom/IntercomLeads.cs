/*
 * Paged contact list response in which each contact is read as an IntercomUser, plus a scroll
 * parameter.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model.Intercom.Core;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomLeads : Models
    {
        public IntercomLeads()
        {
        }

        public List<IntercomUser> contacts { get; set; }

        public string scroll_param { get; set; }
    }
}
