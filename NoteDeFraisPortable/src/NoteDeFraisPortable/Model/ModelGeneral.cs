using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Helpers;
using System.Diagnostics.Contracts;
using Bratera.Foundations.DotNetExtensions;


using Bratera.Service.Common;

#if BUILDERBACKWEB
using NoteDeFraisPortable.Model_Forwarders;
using NoteDeFraisPortable.WebService.Api.Interfaces;
#endif

using Bratera.Service.Common.ModelExtensions;


using Newtonsoft.Json;

using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Integrations.Imports;

using PhoneNumbers;

using Xamarin.Forms;


namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VehicleFilters : LuceneFilters
    {
        public VehicleFilters(string vehicleNameSubString = null, VehicleState? state = null,
            bool? isActive = null, List<VehicleType> vehicleTypes = null, List<InternalVehicleType> internalVehicleTypes = null, int? administrativePower = null,
            bool? hasFile = null, Guid? userId = null, List<Guid> tagsIds = null, string luceneQuery = null) : base(luceneQuery)
        {
            VehicleNameSubString = vehicleNameSubString;
            State = state;
            IsActive = isActive;
            VehicleTypes = vehicleTypes;
            InternalVehicleTypes = internalVehicleTypes;
            AdministrativePower = administrativePower;
            HasFile = hasFile;
            UserId = userId;
            TagsIds = tagsIds;
        }

        [DataMember(IsRequired = false)]
        public string VehicleNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public VehicleState? State { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsActive { get; set; }

        [DataMember(IsRequired = false)]
        public List<VehicleType> VehicleTypes { get; set; }
        [DataMember(IsRequired = false)]
        public List<InternalVehicleType> InternalVehicleTypes { get; set; }

        [DataMember(IsRequired = false)]
        public int? AdministrativePower { get; set; }

        [DataMember(IsRequired = false)]
        public bool? HasFile { get; set; }
        [DataMember(IsRequired = false)]
        public Guid? UserId { get; set; }

        [DataMember(IsRequired = false)]
        public AssignmentStateEnum? AssignmentStateFilter { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? StartDate { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? EndDate { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> TagsIds { get; set; }

        public bool IsFilterForProVehiclesOnly()
        {
            return !InternalVehicleTypes.IsNullOrEmpty() && InternalVehicleTypes.Count == 1 && InternalVehicleTypes[0] == InternalVehicleType.Public;
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class JwtLoginRequest
    {
        public JwtLoginRequest(string token, string email, string conversationId = null, string serviceUrl = null)
        {
            Token = token;
            Email = email;
            ConversationId = conversationId;
            ServiceUrl = serviceUrl;
        }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string ConversationId { get; set; }

        [DataMember]
        public string ServiceUrl { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginRequest
    {
        public LoginRequest(string login, string password, string version, string language, bool isFromMobile = false, bool setLightSession = false, string integrationId = null, bool? hasSso = null)
        {
            Login = login; ;
            Password = password;
            Version = version;
            Language = language;
            IsFromMobile = isFromMobile;
            SetLightSession = setLightSession;
            IntegrationId = integrationId;
            HasSso = hasSso;
        }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public bool IsFromMobile { get; set; }

        [DataMember]
        public bool SetLightSession { get; set; }

        [DataMember]
        public string IntegrationId { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool? HasSso { get; set; }
    }
}
