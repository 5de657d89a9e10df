/*
 * Extends RuleInDb with a list of Tag objects. The two-argument constructor fills the rule part
 * through MemberwiseUpdateUsing and then stores the tags list by reference, so later changes to
 * that list show here.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    public class RuleInDbWithTags : RuleInDb
    {
        #region Constructors
        public RuleInDbWithTags()
        {
        }

        public RuleInDbWithTags(RuleInDb ruleInDb, List<Tag> tags)
        {
            this.MemberwiseUpdateUsing(ruleInDb);
            Tags = tags;
        }
        #endregion Constructors

        #region Properties
        [DataMember]
        public List<Tag> Tags { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Looks up langToLower as given, without changing its case. Returns null when the
        /// dictionary is null or lacks the key, and reads no rule state.
        /// </summary>
        public string GetNameOrDescription(string langToLower, Dictionary<string, string> langDic)
        {
            if (langDic != null && langDic.TryGetValue(langToLower, out string nameOrDescription))
            {
                return nameOrDescription;
            }
            return null;
        }
        #endregion Methods
    }
}
