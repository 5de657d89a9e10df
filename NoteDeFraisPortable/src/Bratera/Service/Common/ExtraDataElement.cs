/*
 * Pairs a key and an element type with an optional list of sub-keys. It is a plain class with no
 * data contract attributes.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common
{
    public class ExtraDataElement
    {
        public ExtraDataElement(string key, ExtraDataElementType extraDataElementType, List<string> subKeys = null)
        {
            Key = key;
            // Stays null when no sub-keys are given.
            SubKeys = subKeys;
            ExtraDataElementType = extraDataElementType;
        }
        public string Key { get; set; }

        public List<string> SubKeys { get; set; }

        public ExtraDataElementType ExtraDataElementType { get; set; }
    }
}
