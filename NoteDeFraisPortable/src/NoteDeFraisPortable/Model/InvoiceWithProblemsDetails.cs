/*
 * Carries one invoice's identity, its list of issue kinds, its mission state and its mileage and
 * per-diem flags. The constructor sets every member. Note that its argument order places isMileage
 * before missionState and isPerdiem last, and the two bools sit apart, so passing them in the
 * wrong order would still compile.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    public class InvoiceWithProblemsDetails
    {
        public InvoiceWithProblemsDetails()
        { }

        public InvoiceWithProblemsDetails(Guid invoiceId, string invoiceName, List<InvoiceIssueTypeEnum> invoiceProblemList, bool isMileage, MissionState missionState, bool isPerdiem)
        {
            this.InvoiceId = invoiceId;
            this.InvoiceName = invoiceName;
            this.MissionState = missionState;
            this.InvoiceProblemList = invoiceProblemList;
            this.IsMileage = isMileage;
            this.IsPerdiem = isPerdiem;
        }

        public Guid InvoiceId
        {
            get;
            set;
        }

        public string InvoiceName
        {
            get;
            set;
        }

        public List<InvoiceIssueTypeEnum> InvoiceProblemList
        {
            get;
            set;
        }

        public bool IsMileage
        {
            get;
            set;
        }

        public bool IsPerdiem
        {
            get;
            set;
        }

        public MissionState MissionState
        {
            get;
            set;
        }
    }
}
