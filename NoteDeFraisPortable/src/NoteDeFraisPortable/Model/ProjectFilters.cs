/*
 * Collects optional criteria for a project query: name, reference and name-or-reference
 * substrings, explicit project ids, owner id, active state, use type, tag and custom-field id
 * lists, and a BringAllProjects switch. Every constructor argument is optional. Reference types
 * and nullables default to null and BringAllProjects to false, and every member is marked
 * IsRequired = false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Utilisé pour insérer les filtres dans la query des projets, de manière à ne pas appeller
    /// un GetProjectsByNameWithOrWithoutSubStr pour chaque filtre (ce qui rendait l'affichage
    /// de la fenêtre des projets très lent)
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class ProjectFilters
    {
        /// <summary>
        /// Positional calls bind in this order, not the property order. For example, the sixth
        /// positional argument is bringAllProjects and the fifth is projectNameOrReference. Named
        /// arguments avoid mixing up the adjacent string parameters.
        /// </summary>
        public ProjectFilters(
            string projectNameSubString = null,
            List<Guid> projectIds = null,
            string validatorNameSubString = null,
            string projectReferenceSubString = null,
            string projectNameOrReference = null,
            bool bringAllProjects = false,
            DropDownUseType? projectUseType = null,
            bool? isActive = null,
            List<Guid> tagsIds = null,
            List<Guid> customFieldsIds = null,
            List<Guid> customFieldValuesIds = null,
            Guid? ownerId = null)
        {
            ProjectNameSubString = projectNameSubString;
            ProjectIds = projectIds;
            ValidatorNameSubString = validatorNameSubString;
            ProjectReferenceSubString = projectReferenceSubString;
            ProjectNameOrReference = projectNameOrReference;
            BringAllProjects = bringAllProjects;
            ProjectUseType = projectUseType;
            IsActive = isActive;
            TagsIds = tagsIds;
            CustomFieldsIds = customFieldsIds;
            CustomFieldValuesIds = customFieldValuesIds;
            OwnerId = ownerId;
        }

        [DataMember(IsRequired = false)]
        public string ProjectNameSubString { get; set; }

        /// <summary>
        /// A plain bool has no unset state: a missing value deserializes as false, unlike the
        /// nullable IsActive.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool BringAllProjects { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays distinct from an explicit false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? OwnerId { get; set; }

        /// <summary>
        /// Obsolete only adds a compile-time warning for callers. The property is still serialized
        /// and still assigned by the constructor.
        /// </summary>
        [Obsolete("Filter by owner Id, this property is only used in public apis")]
        [DataMember(IsRequired = false)]
        public string ValidatorNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string ProjectReferenceSubString { get; set; }

        /// <summary>
        /// Null and an empty list are different values here; the constructor stores whatever list
        /// it is given.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> ProjectIds { get; set; }

        [DataMember(IsRequired = false)]
        public string ProjectNameOrReference { get; set; }

        [DataMember(IsRequired = false)]
        public DropDownUseType? ProjectUseType { get; set; }

        /// <summary>
        /// These three id lists are kept as the caller's list references, so later changes to them
        /// show in the filter.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> TagsIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> CustomFieldsIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> CustomFieldValuesIds { get; set; }
    }
}
