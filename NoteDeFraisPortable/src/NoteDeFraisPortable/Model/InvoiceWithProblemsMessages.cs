/*
 * Pairs an invoice's id, name and optional user id with a list of problem message strings. The
 * list can be passed in directly, or built from InvoiceIssueTypeEnum values by
 * SetInvoicesProblemsMessages, which the second constructor calls. Because the two constructors
 * differ only in the element type of the list, a bare null list argument matches both, so a caller
 * must pass a typed null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    public class InvoiceWithProblemsMessages
    {

        public InvoiceWithProblemsMessages()
        { }

        /// <summary>
        /// The parameters are capitalised like the properties, so "this." is what separates the
        /// property from the parameter. The list is stored as given.
        /// </summary>
        public InvoiceWithProblemsMessages(Guid invoiceId, string invoiceName, List<string> InvoiceProblemMessageList, Guid? UserId)
        {
            this.InvoiceName = invoiceName;
            this.InvoiceId = invoiceId;
            this.InvoiceProblemMessageList = InvoiceProblemMessageList;
            this.UserId = UserId;
        }

        /// <summary>
        /// Converts the issue kinds to message strings here, so InvoiceProblemMessageList is filled
        /// as soon as the object is built.
        /// </summary>
        public InvoiceWithProblemsMessages(Guid invoiceId, string invoiceName, List<InvoiceIssueTypeEnum> InvoiceProblemList, Guid? UserId)
        {
            this.InvoiceName = invoiceName;
            this.InvoiceId = invoiceId;
            this.InvoiceProblemMessageList = SetInvoicesProblemsMessages(InvoiceProblemList);
            this.UserId = UserId;
        }

        public string InvoiceName
        {
            get;
            set;
        }

        public Guid InvoiceId
        {
            get;
            set;
        }

        public Guid? UserId
        {
            get;
            set;
        }

        public List<string> InvoiceProblemMessageList
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a fresh list each time. The local variable shadows the property of the same name,
        /// so this method never changes the property itself, and the caller decides whether to
        /// store the result. Input order and duplicates are kept, with one entry for each input
        /// item that matches a listed case. For example, OutOfProjectDateRange, None,
        /// DeactivatedProject gives "export.reasonMessage.dateOutOfRange", an empty entry, then
        /// "export.reasonMessage.project".
        /// </summary>
        public List<string> SetInvoicesProblemsMessages(List<InvoiceIssueTypeEnum> InvoiceProblemList)
        {
            List<string> InvoiceProblemMessageList = new List<string>();

            // A null or empty input returns an empty list, not null.
            if (InvoiceProblemList != null && InvoiceProblemList.Count != 0)
            {
                foreach (var InvoiceReasonBind in InvoiceProblemList)
                {
                    switch (InvoiceReasonBind)
                    {
                        // The seven kinds from None through DuplicatedInvoices each add an empty
                        // entry. This keeps their place in the output without giving them a
                        // message key.
                        case InvoiceIssueTypeEnum.None:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.BrokenRule:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.Exception:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.Fraud:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.ExchangeRateModified:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.MileageDistanceModified:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        case InvoiceIssueTypeEnum.DuplicatedInvoices:
                            {
                                InvoiceProblemMessageList.Add("");
                                break;
                            }
                        // From here on, each kind maps to a dotted "export.reasonMessage." key,
                        // and some keys do not repeat the kind's name.
                        case InvoiceIssueTypeEnum.OutOfProjectDateRange:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.dateOutOfRange");
                                break;
                            }
                        case InvoiceIssueTypeEnum.MandatoryCustomFields:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryField");
                                break;
                            }
                        // AssignedGroupConflict, DeactivatedProject and NotEligibaleProject all
                        // share the "project" key, so the output cannot tell them apart.
                        case InvoiceIssueTypeEnum.AssignedGroupConflict:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.project");
                                break;
                            }
                        case InvoiceIssueTypeEnum.DeactivatedProject:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.project");
                                break;
                            }
                        case InvoiceIssueTypeEnum.OutOfRangeVehicleAssignment:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.vehicleAssignationDateOutOfRange");
                                break;
                            }
                        case InvoiceIssueTypeEnum.InvoiceStateNotReady:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.invoiceStateNotReady");
                                break;
                            }
                        case InvoiceIssueTypeEnum.DeactivatedVehicle:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.deactivatedVehicle");
                                break;
                            }
                        case InvoiceIssueTypeEnum.NotEligibaleProject:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.project");
                                break;
                            }
                        case InvoiceIssueTypeEnum.NotApprovedVehicle:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.notValidatedVehicle");
                                break;
                            }
                        case InvoiceIssueTypeEnum.RejectedVehicle:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.rejectedVehicle");
                                break;
                            }
                        case InvoiceIssueTypeEnum.CreditAlreadyExists:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.creditAlreadyExists");
                                break;
                            }
                        // MandatoryRule maps to the "mandatoryRuleByPeriod" key.
                        case InvoiceIssueTypeEnum.MandatoryRule:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryRuleByPeriod");
                                break;
                            }
                        case InvoiceIssueTypeEnum.WrongValueToReimburse:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.wrongValueToReimburse");
                                break;
                            }
                        // The two MandatoryCF kinds, for vehicle and for external contact, each
                        // keep a distinct key.
                        case InvoiceIssueTypeEnum.MandatoryCFforVehicle:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryCFforVehicle");
                                break;
                            }
                        // Both the image kind and the attached-files kind drop the "ForCategory"
                        // part in their keys.
                        case InvoiceIssueTypeEnum.MandatoryImageForCategory:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryImage");
                                break;
                            }
                        case InvoiceIssueTypeEnum.MandatoryAttachedFilesForCategory:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryAttachedFiles");
                                break;
                            }
                        case InvoiceIssueTypeEnum.MandatoryCFforExternalContact:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryCFforExternalContact");
                                break;
                            }
                        // MandatoryVehicleVRCIssue maps to "mandatoryVrcVehicle", with different
                        // casing and word order.
                        case InvoiceIssueTypeEnum.MandatoryVehicleVRCIssue:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.mandatoryVrcVehicle");
                                break;
                            }
                        case InvoiceIssueTypeEnum.PendingTransaction:
                            {
                                InvoiceProblemMessageList.Add("export.reasonMessage.pendingTransaction");
                                break;
                            }
                        // Any other value adds nothing, so the output can be shorter than the
                        // input.
                        default:
                            break;
                    }
                }
            }

            return InvoiceProblemMessageList;
        }
    }
}
