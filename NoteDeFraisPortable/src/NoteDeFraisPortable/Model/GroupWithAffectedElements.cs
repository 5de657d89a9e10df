/*
 * Pairs a tag with the references of the elements it affects, grouped by kind: categories, rules,
 * users, projects, custom field values, vehicles and budgets. The lists are stored exactly as
 * passed, so a null list stays null and callers should check before iterating.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    public class GroupWithAffectedElements
    {
        /// <summary>
        /// Leaves the tag and all seven lists null.
        /// </summary>
        public GroupWithAffectedElements()
        {
        }
        
        public GroupWithAffectedElements(Tag tag, List<string> categoriesReferences, List<string> rulesReferences, List<string> usersReferences, List<string> projectsReferences, List<string> customFieldValuesReferences, List<string> vehiclesReferences, List<string> budgetsReferences)
        {
            Tag = tag;
            CategoriesReferences = categoriesReferences;
            RulesReferences = rulesReferences;
            UsersReferences = usersReferences;
            ProjectsReferences = projectsReferences;
            CustomFieldValuesReferences = customFieldValuesReferences;
            VehiclesReferences = vehiclesReferences;
            BudgetsReferences = budgetsReferences;
        }
        
        public Tag Tag { get; set; }

        public List<string> CategoriesReferences { get; set; }

        public List<string> RulesReferences { get; set; }

        public List<string> UsersReferences { get; set; }

        public List<string> ProjectsReferences { get; set; }

        public List<string> CustomFieldValuesReferences { get; set; }

        public List<string> VehiclesReferences { get; set; }

        public List<string> BudgetsReferences { get; set; }
    }
}
