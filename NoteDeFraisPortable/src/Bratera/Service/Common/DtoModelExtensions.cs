/*
 * Defines serializable result types exchanged by the service layer, plus one extension that turns
 * a route response into a distance. The login results share a base: a logout result is a login
 * result with its token and expiry cleared, and the partner login result adds partner,
 * configuration and delegation data, with an admin check over its user-type flags. The route
 * response wraps a route object, and GetTotalDistanceInKm reads that object to give kilometres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using Bratera.Helpers;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Bratera.Foundations.ExchangeRates;

namespace Bratera.Service.Common
{
    public class LogoutResult : LoginResult
    {
        /// <summary>
        /// Clears UserToken and sets ExpirationDate to DateTime.MinValue, so a logout has the same
        /// shape as a login result with no token and no expiry.
        /// </summary>
        public LogoutResult() { UserToken = null; ExpirationDate = default(DateTime); }

    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerLoginResult : ALoginResult
    {
        [DataMember]
        public PartnerUserType UserType { get; set; }

        [DataMember]
        public PartnerResult Partner { get; set; }

        [DataMember]
        public bool? HasIbizaIntegration { get; set; }

        [DataMember]
        public Dictionary<string, string> PartnerConfigurationSettings { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, these optional members are left out of serialized output
        /// while they hold their default value: null for the reference types, and zero for the enum
        /// below.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public LightLoginResult LightLoginResult { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ExternalUserType ExternalUserType { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserFullName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserMail { get; set; }

        [DataMember]
        public bool AcceptedServiceTerms { get; set; }

        [DataMember]
        public Dictionary<string, string> ConfigurationSettings { get; set; }

        [DataMember]
        public PartnerOfferType? PartnerContractOfferType { get; set; }

        /// <summary>
        /// Builds a failure result that carries only the code and message. Every other member keeps
        /// its default (null, false or zero), so no partner or settings data comes with it.
        /// </summary>
        public static PartnerLoginResult GetBadPartnerLoginResult(ResultCodeEnum resultCode, string userMessage)
        {
            var result = new PartnerLoginResult() { ResultCode = resultCode, UserMessage = userMessage };
            return result;
        }

        public override bool IsAdmin()
        {
            // HasFlag is true when all bits of Admin are set, whatever other flags UserType
            // carries, so a user type that combines Admin with other roles still counts as admin.
            return UserType.HasFlag(PartnerUserType.Admin);
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerResult
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PartnerType PartnerType { get; set; }

        [DataMember]
        public string Logo { get; set; }

        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public String PhoneNumber { get; set; }

        [DataMember]
        public int? PrepaidUsersLimit { get; set; }

        [DataMember]
        public DateTime DateCreation { get; set; }

        [DataMember]
        public bool HasMultiAccount { get; set; }

        [DataMember]
        public bool AcceptedServiceTerms { get; set; }

        [DataMember]
        public string DomainName { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TraceRouteDataResponse : BaseResponse
    {        
        /// <summary>
        /// Passes null as the base's third argument. The parameterless constructor below lets
        /// serializers create an empty instance and fill GoogleMapsRouteData afterwards.
        /// </summary>
        public TraceRouteDataResponse(ResultCodeEnum code, string message, GoogleMaps.RootObject googleMapsRouteData = null) : base(code, message, null)
        {
            GoogleMapsRouteData = googleMapsRouteData;
        }

        public TraceRouteDataResponse() : base()
        {
            
        }
        
        [DataMember]
        public GoogleMaps.RootObject GoogleMapsRouteData { get; set; }
    }

    public static class GoogleMapsRootObjectExtensions
    {
        public static decimal GetTotalDistanceInKm(this GoogleMaps.RootObject rootObject)
        {
            // Only the first route is read. A null root, route list or first route makes legs
            // null, which the check below handles together with an empty list by returning 0.
            var legs = rootObject
                            ?.routes
                            ?.FirstOrDefault()
                            ?.legs;

            if (legs.IsNullOrEmpty())
                return 0m;

            // A null leg or distance counts as 0. Dividing by the decimal 1000m keeps the
            // fraction: legs of 1500 and 2700 sum to 4200 and give 4.2 km, not 4.
            decimal totalDistanceInKm = (legs?.Sum(l => l?.distance?.value ?? 0) ?? 0) / 1000m;

            return totalDistanceInKm;
        }
    }
}
