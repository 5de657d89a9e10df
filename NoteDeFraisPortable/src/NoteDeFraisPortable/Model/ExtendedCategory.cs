/*
 * Category enriched with its tags and a read-only flag; the constructor copies every member of the
 * source category, then attaches the given tags list and flag as passed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService.Api.Response;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedCategory : Category, ICategoryPublicAPI
    {
        public ExtendedCategory()
        {
        }

        [DataMember]
        public List<Tag> Tags { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        public ExtendedCategory(Category category, List<Tag> tags, bool isReadOnly)
        {
            this.MemberwiseUpdateUsing(category);
            Tags = tags;
            IsReadOnly = isReadOnly;
        }
    }
}
