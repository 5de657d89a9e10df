/*
 * Defines the request payloads sent to the web service: a mail address with a language, a set of
 * optional filters for listing delegation relations between users, and a request that names one
 * delegation relation by its id and a user id. Each class shares the same data contract namespace,
 * and every field is a public read-write property marked as a data member, so a serializer can
 * fill any of them. Constructors only copy their arguments into the matching properties, without
 * validation or defaults beyond the parameter defaults.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.Serialization;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Bratera.Foundations.DotNetExtensions;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using UserRightsEnum = Bratera.Service.Common.ModelExtensions.UserRightsEnum;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseMailInput
    {
        /// <summary>
        /// Both values are stored as given, with no check on the mail format or the language code.
        /// </summary>
        public BaseMailInput(string mail, string language)
        {
            Mail = mail;
            Language = language;
        }

        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public string Language { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserDelegatedFilter
    {
        /// <summary>
        /// Every criterion is optional. A null or false value leaves that dimension unfiltered, and
        /// BringBackendDelegatedUser defaults to false.
        /// </summary>
        public UserDelegatedFilter(UserDelegationTypeEnum? userDelegationTypeEnum = null, UserRightsEnum? userRights = null, string ownerNameSubstring = null, string userNameSubstring = null,
            bool bringBackendDelegatedUser = false, string ownerMail = null, string beneficiaryMail = null, UserDelegatedRelationStatusEnum? userDelegationState = null)
        {
            UserDelegationTypeEnum = userDelegationTypeEnum;
            OwnerNameSubstring = ownerNameSubstring;
            UserNameSubstring = userNameSubstring;
            UserRights = userRights;
            BringBackendDelegatedUser = bringBackendDelegatedUser;
            OwnerMail = ownerMail;
            BeneficiaryMail = beneficiaryMail;
            UserDelegationState = userDelegationState;
        }

        [DataMember(IsRequired = false)]
        public UserDelegationTypeEnum? UserDelegationTypeEnum { get; set; }

        /// <summary>
        /// This is the ModelExtensions rights enum, picked through the alias at the top of the file
        /// rather than any other type with the same name.
        /// </summary>
        [DataMember(IsRequired = false)]
        public UserRightsEnum? UserRights { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerNameSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public string UserNameSubstring { get; set; }

        /// <summary>
        /// This is a non-nullable bool, so it is always serialized, as false when unset, even
        /// though IsRequired is false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool BringBackendDelegatedUser { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerMail { get; set; }

        [DataMember(IsRequired = false)]
        public string BeneficiaryMail { get; set; }

        [DataMember(IsRequired = false)]
        public UserDelegatedRelationStatusEnum? UserDelegationState { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserDelegatedRelationRequest
    {
        public UserDelegatedRelationRequest()
        {
        }

        /// <summary>
        /// Both ids are nullable. The parameterless constructor leaves both null for
        /// deserialization.
        /// </summary>
        public UserDelegatedRelationRequest(Guid? id, Guid? userId)
        {
            Id = id;
            UserId = userId;
        }

        /// <summary>
        /// Neither member sets EmitDefaultValue to false, so a null Id or UserId is still written
        /// out as an explicit null rather than left out.
        /// </summary>
        [DataMember]
        public Guid? Id { get; set; }

        [DataMember]
        public Guid? UserId { get; set; }
    }
}
