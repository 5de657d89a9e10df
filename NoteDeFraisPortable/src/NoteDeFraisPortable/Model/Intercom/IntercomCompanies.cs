/*
 * Paged company list response that adds the companies and a scroll parameter to the shared Models
 * fields.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model.Intercom.Core;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomCompanies : Models
    {
        public IntercomCompanies() { }

        public List<IntercomCompany> companies { get; set; }

        public string scroll_param { get; set; }
    }
}
