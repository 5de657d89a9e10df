/*
 * Holds five optional ids (user, project, user-project, company and custom field value), all
 * nullable Guids. The constructor takes them in that order. Since all five share one type,
 * arguments passed in the wrong order still compile and land in the wrong member.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class MileageTarget
    {
        [DataMember]
        public Guid? UserId { get; set; }
        [DataMember]
        public Guid? ProjectId { get; set; }

        [DataMember]
        public Guid? UserProjectId { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Guid? CustomFieldValueId { get; set; }

        public MileageTarget()
        {
        }

        public MileageTarget(Guid? userId, Guid? projectId, Guid? userProjectId, Guid? companyId, Guid? customFieldValueId)
        {
            this.UserId = userId;
            this.ProjectId = projectId;
            this.UserProjectId = userProjectId;
            this.CompanyId = companyId;
            this.CustomFieldValueId = customFieldValueId;
        }
    }
}
