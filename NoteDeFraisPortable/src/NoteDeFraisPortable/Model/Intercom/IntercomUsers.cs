/*
 * Paged user list response that adds the users and a scroll parameter to the shared Models fields.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model.Intercom.Core;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomUsers : Models
    {
        public IntercomUsers()
        {
        }

        public List<IntercomUser> users { get; set; }

        public string scroll_param { get; set; }
    }
}
