/*
 * Holds one analytics event: a GUID identifier, a name, a selector and a string-to-string property
 * map.
 */
using System;
using System.Collections.Generic;

namespace Bratera.Service.Common.Model.Growth
{
    public class AnalyticsEvent
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Selector { get; set; }
        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// Sets only Id, Name and Selector; Properties stays null until a caller assigns it.
        /// </summary>
        public AnalyticsEvent(Guid id, string name, string selector)
        {
            Id = id;
            Name = name;
            Selector = selector;
        }
    }
}
