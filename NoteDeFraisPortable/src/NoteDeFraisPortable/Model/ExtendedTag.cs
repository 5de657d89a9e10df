/*
 * Extends Tag with an optional list of Guids in SimpleTags. An instance is built either from raw
 * tag fields passed to Tag's constructor, or by copying an existing Tag and attaching the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public class ExtendedTag : Tag
    {

        public ExtendedTag()
        {
        }

        public ExtendedTag(string name, string description, string definitionStr, bool isActive, TagTypeEnum? tagType,TagUseTypeEnum? useType = null,
            TagUserTypeEnums? usedBy = null, TagVisibleToEnums? visibleTo = null) : base(name, description, definitionStr, isActive, tagType, useType, usedBy, visibleTo)
        {

        }

        /// <summary>
        /// A null tag is skipped and the Tag defaults are kept. SimpleTags is assigned either way,
        /// possibly to null, which the data contract then leaves out of its output.
        /// </summary>
        public ExtendedTag(Tag tag, List<Guid> simpleTags = null)
        {
            if (tag != null)
                this.MemberwiseUpdateUsing(tag);
            SimpleTags = simpleTags;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Guid> SimpleTags { get; set; }
    }
}
