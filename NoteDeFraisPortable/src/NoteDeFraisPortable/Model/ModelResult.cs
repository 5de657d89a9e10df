/*
 * Result and request types that carry an outcome state plus a user-facing title and message back
 * to the UI, along with small password and feedback payloads. AMessageAndTitle holds the title and
 * message and, when asked, runs both through the current view model's localization at construction
 * time, so the stored strings are already translated. ValidationResult, TryLoginResult and
 * TrySignUpResult each add a state enum and boolean flags derived from it, and their static
 * Success helpers build successes with empty text. The remaining DataContract classes are plain
 * serializable inputs with public setters.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;


using Acr.UserDialogs;

using Bratera.Service.Common.ModelExtensions;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public abstract class AMessageAndTitle
    {
        /// <summary>
        /// Used by Json.NET when deserializing, so Message and Title are set from the payload and
        /// never pass through localization.
        /// </summary>
        [JsonConstructor]
        public AMessageAndTitle() { }

        public AMessageAndTitle(string title, string message, bool localize = true)
        {
            // Localization happens only when localize is true and a current view model with a
            // Localization object exists; otherwise the text is kept exactly as given.
            Message = localize && ViewModel.Current?.Localization != null ? ViewModel.Current.Localization.GetLocalizedString(message) : message;
            Title = localize && ViewModel.Current?.Localization != null ? ViewModel.Current.Localization.GetLocalizedString(title) : title;
        }

        [DataMember]
        public string Message { get; internal set; }

        [DataMember]
        public string Title { get; internal set; }
    }

    public class ValidationResult : AMessageAndTitle
    {
        public ValidationResultState State { get; internal set; }
        public string PositiveActionLocalizationKey { get; internal set; }

        /// <summary>
        /// positiveActionLocalizationKey is stored as a key and is not translated here; it defaults
        /// to "choice.ok".
        /// </summary>
        public ValidationResult(ValidationResultState state, string title, string message, bool localize = true, string positiveActionLocalizationKey = "choice.ok")
            : base(title, message, localize)
        {
            State = state;
            PositiveActionLocalizationKey = positiveActionLocalizationKey;
        }

        /// <summary>
        /// Title is the empty string, which still goes through localization when localize is true.
        /// </summary>
        public ValidationResult(ValidationResultState state, string message, bool localize = true)
            : this(state, "", message, localize)
        {
        }

        public static ValidationResult Success(string message = "")
        {
            // A null message is turned into string.Empty before construction, and the text then
            // passes through localization because localize defaults to true.
            var messageToSet = string.IsNullOrEmpty(message) ? string.Empty : message;
            return new ValidationResult(ValidationResultState.Success, messageToSet);
        }

        public static ValidationResult Warning(string message)
        {
            return new ValidationResult(ValidationResultState.Warning, message);
        }

        public bool IsSuccess { get { return State == ValidationResultState.Success; } }
        public bool IsWarning { get { return State == ValidationResultState.Warning; } }
        public bool IsTemporaryLogin { get { return State == ValidationResultState.IsTemporaryLogin; } }

    }

    public class TryLoginResult : AMessageAndTitle
    {
        public TryLoginResultState State { get; internal set; }

        /// <summary>
        /// Passes localize false with a null title and message, so both properties stay null rather
        /// than going through localization.
        /// </summary>
        public TryLoginResult(TryLoginResultState state)
            : this(state, null, null, false)
        {
        }

        public TryLoginResult(TryLoginResultState state, string title, string message, bool localize = true)
            : base(title, message, localize)
        {
            State = state;
        }

        /// <summary>
        /// Offline counts as usable alongside Success; every other state returns false.
        /// </summary>
        public bool CanUseApp { get { return State == TryLoginResultState.Offline || State == TryLoginResultState.Success; } }

        internal static TryLoginResult Success()
        {
            return new TryLoginResult(TryLoginResultState.Success, string.Empty, string.Empty);
        }
    }

    public class TrySignUpResult : AMessageAndTitle
    {
        public TrySignUpResultState State { get; internal set; }

        /// <summary>
        /// Always passes localize false, so sign-up titles and messages are stored exactly as
        /// supplied.
        /// </summary>
        public TrySignUpResult(TrySignUpResultState state, string title, string message)
            : base(title, message, false)
        {
            State = state;
        }

        /// <summary>
        /// Unlike TryLoginResult, only Success allows use; there is no offline case.
        /// </summary>
        public bool CanUseApp { get { return State == TrySignUpResultState.Success; } }

        internal static TrySignUpResult Success()
        {
            return new TrySignUpResult(TrySignUpResultState.Success, string.Empty, string.Empty);
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdatePartnerUserPasswordInput
    {
        public UpdatePartnerUserPasswordInput(Guid partnerUserId, string password, Guid partnerId)
        {
            PartnerUserId = partnerUserId;
            Password = password;
            PartnerId = partnerId;
        }

        [DataMember]
        public Guid PartnerUserId { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public Guid PartnerId { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserPasswordInput
    {
        public UserPasswordInput(Guid userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string Password { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserFeedback
    {
        /// <summary>
        /// Parameterless constructor for serializers; Reason then holds the enum's default, its
        /// first member StopAutoRenewWithoutAReason.
        /// </summary>
        public UserFeedback()
        {

        }
        public UserFeedback(UserFeedbackReason reason, string comments)
        {
            Reason = reason;
            Comments = comments;
        }

        [DataMember]
        public UserFeedbackReason Reason { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// Nested in UserFeedback, so outside code names it UserFeedback.UserFeedbackReason;
        /// EnumMember marks each value for DataContract serialization by name.
        /// </summary>
        public enum UserFeedbackReason
        {
            [EnumMember]
            StopAutoRenewWithoutAReason,
            [EnumMember]
            NotNeededAnymore,
            [EnumMember]
            UseCompetitorSolution,
            [EnumMember]
            HighPrice,
            [EnumMember]
            BadQuality,
            [EnumMember]
            Other,
            [EnumMember]
            Bankruptcy,
            [EnumMember]
            IntegrationIntoAnotherBrateraGroup,
            [EnumMember]
            ChurnUnderuse,
            [EnumMember]
            SelfServicePassage
        }
    }
}
