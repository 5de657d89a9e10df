/*
 * Chooses how a company migration treats target data: delete it, or merge and resolve conflicts
 * toward target or source data.
 */
using Bratera.Service.Common;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum AutoMigrateCompanyType
    {
        /// <summary>
        /// Each member pairs a Description sentence with a short label stored as the ResourceId of
        /// EnumStringToDisplayAttribute.
        /// </summary>
        [EnumMember]
        [Description("During the migration we delete all data in the target environment.")]
        [EnumStringToDisplayAttribute("Delete the old data")]
        DeleteOldData = 0,
        [EnumMember]
        [Description("During the migration and in case of conflicts we will take the data from the target environment.")]
        [EnumStringToDisplayAttribute("Merge and take the target data")]
        MergeAndTakeTargetData = 1,
        [EnumMember]
        [Description("During the migration and in case of conflicts we will take the data from the source environment.")]
        [EnumStringToDisplayAttribute("Merge and take the source data")]
        MergeAndTakeSourceData = 2
    }
}
