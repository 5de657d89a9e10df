/*
 * Holds bit flags recording what has happened to an item: exports, payment, and recording,
 * validation or rejection by outside systems. Values combine with bitwise OR and serialize under
 * the shared data contract.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.PublicAPIs;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData"), Flags]
    public enum SubStatusEnum
    {
        /// <summary>
        /// All is 0 and carries no bit, so HasFlag(All) is true for every value; test it with
        /// equality, which holds only when no flag is set.
        /// </summary>
        [EnumMember]
        All = 0,
        /// <summary>
        /// Bit 1 is unused and values start at 2; combined flags add up, e.g. Exported | Payed = 6.
        /// </summary>
        [EnumMember]
        Exported = 2,
        [EnumMember]
        Payed = 4,
        [EnumMember]
        ExportedToIbiza = 8,
        [EnumMember]
        RecordedByInexweb = 16,
        [EnumMember]
        ExportedToQBO = 32,
        [EnumMember]
        ExportedToInexweb = 64,
        [EnumMember]
        RejectedByInexweb = 128,
        [EnumMember]
        ExportedToVSA = 256,
        [EnumMember]
        ExportedBalance = 512,
        [EnumMember]
        ExportedToSiebel = 1024,

        /// <summary>
        /// The AEAT statuses are shown only in the BrateraManagement API documentation.
        /// </summary>
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        InValidationByAEAT = 2048,
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        ValidatedByAEAT = 4096,
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        SemiValidatedByAEAT = 8192,
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        RejectedByAEAT = 16384,
        [ShowInSwagger(nameof(ApiType.BrateraManagement))]
        [EnumMember]
        ModifiedByAEAT = 32768,

        /// <summary>
        /// Value 65536 is skipped between ModifiedByAEAT and this group, which starts at 131072
        /// (2^17).
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        RecordedByDatev = 131072,
        [OpenApiIgnoreEnum]
        [EnumMember]
        ExportedToDatev = 262144,
        [OpenApiIgnoreEnum]
        [EnumMember]
        RejectedByDatev = 524288
    }
}
