/*
 * Data contract for one comment: author id, name and type, text, visibility, date, and an optional
 * validator user type.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Comment
    {
        [DataMember]
        public Guid Author { get; set; }

        [DataMember]
        public string AuthorFullName { get; set; }

        [DataMember]
        public UserType AuthorType { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public CommentVisibility Visibility { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// When null, this member is left out of the serialized output, and its absence on input is
        /// accepted.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ValidatorUserType? UserType { get; set; }
    }
}
