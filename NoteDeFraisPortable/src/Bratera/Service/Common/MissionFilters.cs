/*
 * Holds mission search criteria for the data contract and decides which joins and date checks a
 * mission query needs. The constructor stores each optional argument in a property and hands the
 * start and end dates to DateFilters. The join and validity checks read those inherited StartDate
 * and EndDate values. GetDateFilterTypeOrDefault resolves an unset filter type to InvoiceDate
 * before NeedProjectsAndInvoicesJoin compares it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionFilters : DateFilters
    {
        /// <summary>
        /// MissionFiltersForBackend calls this constructor positionally with its first seven
        /// parameters, so reordering them would shift values into the wrong properties there.
        /// MissionOrderStartDate and MissionOrderEndDate have no parameter and stay null unless set
        /// afterwards.
        /// </summary>
        public MissionFilters
        (
            MissionTypeFilter? missionTypeFilter = null,
            string missionNameSubString = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            List<MissionState> missionStates = null,
            string missionIdShortSubstring = null,
            Guid? userId = null,
            DateFilterType? dateFilterType = null,
            string payId2 = null,
            string accountingPeriod = null,
            DateTime? lastAutoExportDate = null,
            Guid? currentValidator_Id = null,
            ExternalUserType? externalUserType = null,
            bool? bringOnlyMissionsToValidate = null,
            Guid? projectId = null,
            List<Guid> simpleTagsIds = null,
            PayIdType? payIdType = null,
            string payIdValue = null,
            Guid? restititionParentId = null,
            Guid? missionId = null,
            SubStatusEnum? missionSubStatus = null,
            AdvanceUseType? advanceUseTypeToBring = null,
            Guid? missionOrderId = null,
            string payId = null
        )
            : base(startDate, endDate)
        {
            MissionTypeFilter = missionTypeFilter;
            MissionNameSubString = missionNameSubString;
            MissionStates = missionStates;
            MissionIdShortSubstring = missionIdShortSubstring;
            SimpleTagsIds = simpleTagsIds;
            User_Id = userId;
            DateFilterType = dateFilterType;
            PayId = payId; 
            PayId2 = payId2;
            AccountingPeriod = accountingPeriod;
            LastAutoExportDate = lastAutoExportDate;
            CurrentValidator_Id = currentValidator_Id;
            ExternalUserType = externalUserType;
            BringOnlyMissionsToValidate = bringOnlyMissionsToValidate;
            ProjectId = projectId;
            PayIdType = payIdType;
            PayIdValue = payIdValue;
            RestitutionParent_Id = restititionParentId;
            MissionId = missionId;
            MissionOrderId = missionOrderId;
            MissionSubStatus = missionSubStatus;
            AdvanceUseTypeToBring = advanceUseTypeToBring;
        }

        [DataMember(IsRequired = false)]
        public MissionTypeFilter? MissionTypeFilter { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionIdShortSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        [DataMember(IsRequired = false)]
        public List<MissionState> MissionStates { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> SimpleTagsIds { get; set; }
        [DataMember(IsRequired = false)]
        public DateFilterType? DateFilterType { get; set; }
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this default lookup.
        /// </summary>
        [DebuggerStepThrough]
        public DateFilterType GetDateFilterTypeOrDefault()
        {
            return DateFilterType ?? Bratera.Service.Common.DateFilterType.InvoiceDate;
        }
        [DataMember(IsRequired = false)]
        public string PayId { get; set; }
        [DataMember(IsRequired = false)]
        public string PayId2 { get; set; }
        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }
        [DataMember(IsRequired = false)]
        public DateTime? LastAutoExportDate { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? CurrentValidator_Id { get; set; }
        [DataMember(IsRequired = false)]
        public ExternalUserType? ExternalUserType { get; set; }
        [DataMember(IsRequired = false)]
        public bool? BringOnlyMissionsToValidate { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? ProjectId { get; set; }
        [DataMember(IsRequired = false)]
        public PayIdType? PayIdType { get; set; }
        [DataMember(IsRequired = false)]
        public string PayIdValue { get; set; }
        [DataMember(IsRequired = false)]
        public DateTime? MissionOrderStartDate { get; set; }
        [DataMember(IsRequired = false)]
        public DateTime? MissionOrderEndDate { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? MissionId { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? MissionOrderId { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? RestitutionParent_Id { get; set; }
        [DataMember(IsRequired = false)]
        public AdvanceUseType? AdvanceUseTypeToBring { get; set; }
        [DataMember(IsRequired = false)]
        public SubStatusEnum? MissionSubStatus { get; set; }


        /// <summary>
        /// The joins are needed only when a date bound is set and the dates refer to the invoice or
        /// creation date. Examples: with DateFilterType null and only EndDate set, the InvoiceDate
        /// default applies and EndDate.HasValue gives true. With the same bounds and any other
        /// filter type, it gives false. With InvoiceDate and no bounds, it also gives false.
        /// </summary>
        public bool NeedProjectsAndInvoicesJoin()
        {
            DateFilterType dateFilterType = GetDateFilterTypeOrDefault();
            return 
                (
                    dateFilterType == Bratera.Service.Common.DateFilterType.InvoiceDate || 
                    dateFilterType == Bratera.Service.Common.DateFilterType.CreationDate
                ) 
                && (StartDate.HasValue || EndDate.HasValue);
        }

        public bool NeedJoinWithUsers()
        {
            // PayIdValue counts only together with PayIdType; a value without a type, or a type
            // without a value, adds no users join. Whitespace-only PayId and PayId2 count as
            // absent.
            return  User_Id.HasValue ||
                    !string.IsNullOrWhiteSpace(PayId) ||
                    !string.IsNullOrWhiteSpace(PayId2) ||
                    ExternalUserType.HasValue ||
                    (!string.IsNullOrWhiteSpace(PayIdValue) && PayIdType.HasValue);
        }

        /// <summary>
        /// Rejects a set bound earlier than Constants.MinDateInFilter. A bound equal to it passes,
        /// and so do unset bounds. The order of the bounds is not checked, so a StartDate after
        /// EndDate still returns true.
        /// </summary>
        public bool isValidStartDateAndEndDate()
        {
            if ((StartDate.HasValue && StartDate < NoteDeFraisPortable.Constants.MinDateInFilter) || 
                (EndDate.HasValue && EndDate < NoteDeFraisPortable.Constants.MinDateInFilter))
                return false;
            else return true;
        }
    }
}
