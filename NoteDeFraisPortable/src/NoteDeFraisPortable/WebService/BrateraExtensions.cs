/*
 * Defines sync envelopes and several upload and user responses for the web service. SyncObject<T>
 * pairs one model item with the kind of change made to it. Each Sync subclass fixes T to one model
 * type, such as invoices, missions, projects, vehicles or virtual cards. SyncInvoice also carries
 * transactions to assign to or detach from the invoice, and it can fill the invoice's image
 * feature info before sending. The response types extend BaseResponse with an attached file id, a
 * corporate document, or a user's mail and id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using Bratera.CompanyInfoProviders.Dto;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Newtonsoft.Json;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncInvoice: SyncObject<Invoice>
    {
        [DebuggerStepThrough]
        public SyncInvoice(
            Invoice invoice,
            ChangeType type,
            List<Transaction> transactionsToAssign =null,
            List<Transaction> transactionsToUnassign = null,
            Func<string, string> getLocalizedString = null
        ) : base(invoice, type)
        {
            TransactionsToAssign = transactionsToAssign;
            TransactionsToUnassign = transactionsToUnassign;
            // Without a localizer the image feature info is not computed, and the invoice is sent
            // as it stands.
            if (getLocalizedString != null)
            {
                DoFillComputableMobileFields(invoice, getLocalizedString);
            }
        }

        /// <summary>
        /// Asks the invoice for its image feature states using the localizer. Only when that list
        /// is neither null nor empty does it store them on Item, which the base constructor set to
        /// the same invoice before this body ran.
        /// </summary>
        private void DoFillComputableMobileFields(Invoice invoice, Func<string, string> getLocalizedString)
        {
            var imageStates = invoice.GetInvoiceImageFeaturesInfo(getLocalizedString, true, false);
            if (!imageStates.IsNullOrEmpty())
            {
                Item.SetImageFeaturesInfo(imageStates);
            }
        }

        /// <summary>
        /// Both lists default to null rather than empty, so code that reads them must handle null.
        /// </summary>
        [DataMember]
        public List<Transaction> TransactionsToAssign { get; set; }
        [DataMember]
        public List<Transaction> TransactionsToUnassign { get; set; }
    }
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncMission: SyncObject<Mission>
    {
        [DebuggerStepThrough]
        public SyncMission (Mission mission, ChangeType type): base (mission, type)
        {
        }
    }
    /// <summary>
    /// Generic envelope that sends one item together with its ChangeType. Every subclass here
    /// except SyncInvoice only passes both values through to this constructor.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncObject<T>
    {
        [DataMember]
        public ChangeType ChangeType { get; set; }

        [DataMember]
        public T Item { get; set; }

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this constructor. Most subclass
        /// constructors carry it too, but SyncVirtualCard's does not.
        /// </summary>
        [DebuggerStepThrough]
        public SyncObject(T item, ChangeType type)
        {
            Item = item;
            ChangeType = type;
        }
    }
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncPaymentInstrument : SyncObject<PaymentInstrument>
    {
        [DebuggerStepThrough]
        public SyncPaymentInstrument(PaymentInstrument paymentInstrument, ChangeType type):
             base(paymentInstrument, type)
          {
          }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncProject : SyncObject<Project>
    {
        [DebuggerStepThrough]
        public SyncProject(Project project, ChangeType type) : base(project, type)
        {
        }
    }
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncTransaction: SyncObject<Transaction>
    {
        [DebuggerStepThrough]
        public SyncTransaction (Transaction transaction, ChangeType type):base(transaction, type)
        {
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncUserProject: SyncObject<UserProject>
    {
        [DebuggerStepThrough]
        public SyncUserProject(UserProject project, ChangeType type):base(project, type)
        {

        }
    }

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncVehicle : SyncObject<Vehicle>
    {
        [DebuggerStepThrough]
        public SyncVehicle(Vehicle vehicle, ChangeType type):base(vehicle, type)
        {
        }
    }
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncVehicleAssignment : SyncObject<VehicleAssignment>
    {
        [DebuggerStepThrough]
        public SyncVehicleAssignment(VehicleAssignment vehicleAssignment, ChangeType type) : base(vehicleAssignment, type)
        {
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SyncVirtualCard : SyncObject<VirtualCard>
    {
        public SyncVirtualCard(VirtualCard virtualCard, ChangeType changeType): base(virtualCard, changeType)
        {
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddAttachedFileResponse : BaseResponse
    {
        /// <summary>
        /// Marked as the constructor Json.NET uses when it reads this reply back.
        /// </summary>
        [JsonConstructor]
        public AddAttachedFileResponse() { }

        public AddAttachedFileResponse(ResultCodeEnum code, string message, Guid?fileId = null)
            : base(code, message)
        {
            FileId = fileId;
        }

        [DataMember]
        public Guid? FileId { get; set; }
    }

    /// <summary>
    /// This type has its own DataContract attribute, and CorporateDocument is a DataMember.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateCorporateDocumentResponse : AddAttachedFileResponse
    {
        [JsonConstructor]
        public AddOrUpdateCorporateDocumentResponse() { }

        /// <summary>
        /// The file id is passed up to the base constructor and the document is set here; both
        /// default to null.
        /// </summary>
        public AddOrUpdateCorporateDocumentResponse(
            ResultCodeEnum code,
            string message,
            CorporateDocument corporateDocument = null,
            Guid? fileId = null) : base(code, message, fileId)
        {
            CorporateDocument = corporateDocument;
        }

        [DataMember]
        public CorporateDocument CorporateDocument { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateUserResponse : BaseResponse
    {

        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }

        /// <summary>
        /// Private, yet the attribute lets Json.NET still call it during deserialization.
        /// </summary>
        [JsonConstructor]
        private AddOrUpdateUserResponse() { }

        public AddOrUpdateUserResponse(
            ResultCodeEnum code,
            string message,
            string mail = null,
            Guid? userId = null)
            : base(code, message)
        {
            Mail = mail;
            UserId = userId;
        }
    }
}
