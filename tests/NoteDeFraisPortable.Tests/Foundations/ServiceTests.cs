/*
 * Checks the service layer's shared helpers: how an exception becomes a result code and a
 * response, the default message of each result code, the settings change check, the language code
 * round trip, and the correlation id and end-to-end flag kept in a request context. Two small
 * fakes stand in for the service interfaces: a dictionary-backed request context and a localizer
 * that upper-cases its key, so a test can see which key reached it. Each test builds its own
 * context, so no state carries over between tests.
 */
using System;
using System.Collections.Generic;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Common.Exceptions;
using Bratera.Service.Common.Exceptions.Auth;
using Bratera.Service.Common.Exceptions.Payment;
using Bratera.Service.Common.Requests;
using Bratera.Service.Common.Translator;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    public class ServiceTests
    {
        /// <summary>
        /// In-memory request context: a key never set reads back as null instead of throwing, and
        /// setting a key again replaces its value.
        /// </summary>
        private class Context : IRequestContext
        {
            private readonly Dictionary<string, object> _data = new Dictionary<string, object>();
            public object GetLocalData(string key) => _data.TryGetValue(key, out var v) ? v : null;
            public void SetLocalData(string key, object value) => _data[key] = value;
        }

        /// <summary>
        /// Localizer whose output is its key upper-cased, so an asserted UserMessage shows which
        /// message key was localized; a null key gives null.
        /// </summary>
        private class Upper : ILocalizer
        {
            public string Language => "en";
            public string GetLocalizedString(string key, params object[] args) => key?.ToUpperInvariant();
        }

        /// <summary>
        /// Each row pairs an exception with the code GetResultCodeFromException must return;
        /// TimeoutException and a null exception both end up as Failed, and ArgumentNullException
        /// shares BadRequest with BadRequestException.
        /// </summary>
        public static TheoryData<Exception, ResultCodeEnum> Exceptions => new TheoryData<Exception, ResultCodeEnum>
        {
            { new NotAllowedException(), ResultCodeEnum.NotAllowed },
            { new ExternalUserNotAllowedException(), ResultCodeEnum.ExternalUserNotAllowed },
            { new NotFoundException(), ResultCodeEnum.NotFound },
            { new ObjectDisposedException("x"), ResultCodeEnum.Failed },   // derives from InvalidOperationException
            { new AlreadyExistsException(), ResultCodeEnum.AlreadyExists },
            { new ArgumentNullException("x"), ResultCodeEnum.BadRequest },
            { new BadRequestException(), ResultCodeEnum.BadRequest },
            { new AccessDeniedException("x"), ResultCodeEnum.AccessDenied },
            { new NotAdminException("x"), ResultCodeEnum.NotAdmin },
            { new InvalidArgumentException("x"), ResultCodeEnum.InvalidArgument },
            { new BrateraCardNotFoundException("x"), ResultCodeEnum.BrateraCardNotFound },
            { new PinNotReadyException(), ResultCodeEnum.PhysicalCardPinNotReady },
            { new PhysicalCardExistsException(), ResultCodeEnum.PhysicalCardExists },
            { new SwanAccountNotFoundException(), ResultCodeEnum.SwanAccountNotFound },
            { new InvalidPaymentRoleException(), ResultCodeEnum.InvalidPaymentRole },
            { new BankingAccountNameExistsException(), ResultCodeEnum.BankingAccountNameExists },
            { new TimeoutException(), ResultCodeEnum.Failed },
            { null, ResultCodeEnum.Failed },
        };

        [Theory]
        [MemberData(nameof(Exceptions))]
        public void GetResultCodeFromException_MapsInOrder(Exception ex, ResultCodeEnum expected)
        {
            Assert.Equal(expected, BaseResponse.GetResultCodeFromException(ex));
        }

        [Fact]
        public void Job_FailureResponseFromBrateraExceptionCarriesItsDetails()
        {
            // The exception's second constructor argument becomes the response's Details.
            var response = BaseResponse<object>.FromException(new NotAllowedException("no.right", "why"));
            // An explicit details argument replaces the exception's own.
            var overridden = BaseResponse<object>.FromException(new NotAllowedException("no.right", "why"), details: "mine");

            Assert.Equal(ResultCodeEnum.NotAllowed, response.ResultCode);
            Assert.Equal("why", response.Details);
            Assert.Equal("mine", overridden.Details);
            // With Upper as localizer the key no.right comes back as NO.RIGHT, so the first
            // constructor argument is the message key handed to the localizer.
            Assert.Equal("NO.RIGHT", BaseResponse<object>.FromException(new NotAllowedException("no.right"), new Upper()).UserMessage);
        }

        [Fact]
        public void FromCode_FallsBackToTheCodesDefaultMessage()
        {
            // Leaving the user message out and passing null both fall back to the code's default
            // key.
            Assert.Equal("generic.operation.failed", BaseResponse.FromCode(ResultCodeEnum.Failed).UserMessage);
            Assert.Equal("generic.operation.failed", BaseResponse.FromCode(ResultCodeEnum.Failed, userMessage: null).UserMessage);
            Assert.Equal("generic.operation.notAllowed", BaseResponse<object>.FromCode(ResultCodeEnum.NotAllowed).UserMessage);
            // NotFound has no default key, so its UserMessage stays null.
            Assert.Null(BaseResponse<object>.FromCode(ResultCodeEnum.NotFound).UserMessage);
        }

        [Fact]
        public void SettingsHasChanged_ReportsACheckedSettingTheNewConfigurationDropped()
        {
            // The new configuration is empty, so the checked key HasImportCard is missing from it:
            // a change is reported and the key is listed with a null value.
            var old = new Dictionary<string, string> { ["HasImportCard"] = "False" };

            Assert.True(Bratera.Helpers.SettingsHelpers.SettingsHasChanged(new Dictionary<string, string>(), old, new[] { "HasImportCard" }, out var changed));
            Assert.Null(changed["HasImportCard"]);
        }

        [Fact]
        public void LanguageCodes_RoundTripForEveryLanguage()
        {
            // Every Language value gives a code that, upper-cased, maps back to the same value.
            foreach (Language language in Enum.GetValues(typeof(Language)))
                Assert.Equal(language, LanguageExtensions.GetLanguageEnum(language.GetLanguageCode().ToUpperInvariant()));
        }

        [Fact]
        public void LanguageCodes_RejectUnknownValues()
        {
            // An unknown code and an undefined enum value (99) both throw ArgumentException naming
            // their own parameter.
            Assert.Equal("languageCode", Assert.Throws<ArgumentException>(() => LanguageExtensions.GetLanguageEnum("xx")).ParamName);
            Assert.Equal("languageEnum", Assert.Throws<ArgumentException>(() => ((Language)99).GetLanguageCode()).ParamName);
        }

        [Fact]
        public void CorrelationId_IsCreatedOnceAndKept()
        {
            var context = new Context();
            // The first call produces a GUID; the second gives back the same text instead of a new
            // one.
            var id = context.GetCorrelationId();

            Assert.True(Guid.TryParse(id, out _));
            Assert.Equal(id, context.GetCorrelationId());
        }

        /// <summary>
        /// TRUE enables the flag; yes and null leave it off.
        /// </summary>
        [Theory]
        [InlineData("TRUE", true)]
        [InlineData("yes", false)]
        [InlineData(null, false)]
        public void IsE2EContext_OnlyTrueTextEnablesIt(string stored, bool expected)
        {
            var context = new Context();
            context.SetIsE2EContext(stored);

            Assert.Equal(expected, context.GetIsE2EContext());
        }
    }
}
