using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The custom field a rule is restricted to, and the values of it that the rule accepts.
    /// </summary>
    public class CustomFieldDetailsForRule
    {
        public Guid CustomField_Id { get; set; }

        public List<Guid> CustomFieldValues { get; set; }
    }
}
