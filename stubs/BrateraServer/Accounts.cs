// Stand-in for the product's back-end server: its account calls. Login (and its token refresh and logout), the
// forgotten password (a temporary password, as the mail would carry it, printed to the server's log) and the
// reset that replaces it, a company's SSO settings and theme, swapping to the same login's account in another
// company, switching to a delegated access, the one-click sign-up (which adds a company and its admin), and the
// user's own updates. Each answers with the project's response types, from the accounts the Store holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service;
using Bratera.Service.Api;
using Bratera.Service.Common;
using Bratera.Service.Common.ModelExtensions;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Bratera.Service.Client;

namespace BrateraServer
{
    public sealed partial class Server
    {
        /// <summary>Item kinds a company's users make: a company that starts from another's configuration does not take them.</summary>
        private static readonly HashSet<string> UserDataKinds = new HashSet<string>
        {
            "Invoice", "Vehicle", "VehicleAssignment", "Contact", "ContactCompany", "Transaction", "InvoiceTransaction",
            "AttachedFile", "Image", "MissionOrder", "Budget", "VirtualCard", DelegationKind, SignUpCodeKind
        };

        /// <summary>A delegated access: Data is the UserDelegatedRelation (Owner_Id lets User_Id act in the owner's name).</summary>
        private const string DelegationKind = "Delegation";

        /// <summary>The code a sign-up mail carries, by mail (Data.Code), until the company is created.</summary>
        private const string SignUpCodeKind = "SignUpCode";

        private static readonly Random random = new Random();

        /// <summary>What a company has of its own, not taken from the company whose configuration it starts with.</summary>
        private static readonly HashSet<string> CompanyOwnFields = new HashSet<string>
        {
            nameof(Company.Id), nameof(Company.Name), nameof(Company.Mail), nameof(Company.CountryCode), nameof(Company.Currency),
            nameof(Company.CreationDate), nameof(Company.Address), nameof(Company.CompanySize), nameof(Company.CompanyIndustry),
            nameof(Company.ConfigurationFrom)
        };

        #region Login, token, logout

        /// <summary>login/: POST with a LoginRequest (JSON), or GET with login and pass in the query.</summary>
        [Endpoint("login")]
        private object Login(Call call)
        {
            var request = call.Body.Length > 0 ? call.Json<LoginRequest>() : null;
            var mail = request?.Login ?? call["login"];
            var password = request?.Password ?? call["pass"];
            var account = Store.AccountByMail(mail);
            if (account == null || string.IsNullOrEmpty(password))
                return Refused("Wrong e-mail or password.");

            if (password == account.Password)
                return BuildLogin(account, Store.NewSession(account));

            if (password == account.TemporaryPassword)
            {
                // The temporary password opens only the reset: its answer carries the code the reset brings back.
                account.ResetCode = Guid.NewGuid().ToString("N");
                account.ResetCodeExpiration = DateTime.UtcNow.AddHours(1);
                var temporary = LoginResult.GetLoginResult(ResultCodeEnum.IsTemporaryLogin, "You signed in with a temporary password: choose your own password.");
                temporary.Id = account.Id;
                temporary.Company_Id = account.CompanyId;
                temporary.Company = BuildLogin(account, null).Company;
                temporary.Mail = account.Mail;
                temporary.FirstName = account.FirstName;
                temporary.LastName = account.LastName;
                temporary.Language = account.Language;
                temporary.UserToken = account.ResetCode;
                temporary.ExpirationDate = account.ResetCodeExpiration;
                return temporary;
            }

            return Refused("Wrong e-mail or password.");
        }

        /// <summary>refreshUserToken/: a new token for a live session (the old one stays live until logout).</summary>
        [Endpoint("refreshUserToken")]
        private object RefreshUserToken(Call call)
        {
            var account = call.User;
            if (account == null)
                return Refused("Your session has ended: please sign in again.");
            var token = Store.NewSession(account);
            if (account.DelegateSessions.TryGetValue(call.Token, out var delegationId))
                account.DelegateSessions[token] = delegationId;
            return BuildLogin(account, token);
        }

        [Endpoint("logout")]
        private object Logout(Call call)
        {
            if (call.Token != null)
            {
                call.User?.DelegateSessions.Remove(call.Token);
                Store.Sessions.Remove(call.Token);
            }
            return new LogoutResult { ResultCode = ResultCodeEnum.Success };
        }

        /// <summary>The client reads a 401 on login/ and refreshUserToken/ as the server's failure answer.</summary>
        private static Answer Refused(string message) =>
            new Answer { Status = 401, Body = LoginResult.GetLoginResult(ResultCodeEnum.InvalidCredentials, message).ToBinary(SerializationType.MessagePack) };

        #endregion

        #region Forgotten and reset password

        /// <summary>forgetPassword/: POST with a BaseMailInput, or GET with userMail. A known mail gets a temporary password.</summary>
        [Endpoint("forgetPassword")]
        private object ForgetPassword(Call call)
        {
            var mail = (call.Body.Length > 0 ? call.Json<BaseMailInput>()?.Mail : null) ?? call["userMail"];
            var account = Store.AccountByMail(mail);
            if (account == null)
                return new ResetUserPasswordResponse(ResultCodeEnum.UserNotFound, "No account uses this e-mail address.", mail);

            var temporaryPassword = NewTemporaryPassword();
            foreach (var login in LoginAccounts(account))
                login.TemporaryPassword = temporaryPassword;
            Log.WriteLine($"server: mail to {account.Mail}: your temporary password is {temporaryPassword}");
            return new ResetUserPasswordResponse(ResultCodeEnum.Success, "A temporary password has been sent to you by e-mail.", account.Mail);
        }

        /// <summary>updateNotSignedInUserPassword/: the new password, with the code the temporary login gave.</summary>
        [Endpoint("updateNotSignedInUserPassword")]
        private object ResetPassword(Call call)
        {
            var input = call.Json<UpdateUserPasswordInput>();
            var account = Store.AccountByMail(input?.Mail);
            if (account == null)
                return new UpdateUserPasswordResponse<LoginResult>(ResultCodeEnum.UserNotFound, "No account uses this e-mail address.", input?.Mail);
            if (account.ResetCode == null || call["validationCode"] != account.ResetCode || !(account.ResetCodeExpiration > DateTime.UtcNow))
                return new UpdateUserPasswordResponse<LoginResult>(ResultCodeEnum.NotAllowed, "This password change has expired: ask for a new temporary password.", account.Mail);
            if (string.IsNullOrWhiteSpace(input.Password))
                return new UpdateUserPasswordResponse<LoginResult>(ResultCodeEnum.InvalidArgument, "Choose a password.", account.Mail);

            foreach (var login in LoginAccounts(account))
            {
                login.Password = input.Password;
                login.TemporaryPassword = null;
                login.ResetCode = null;
                login.ResetCodeExpiration = null;
            }
            return new UpdateUserPasswordResponse<LoginResult>(ResultCodeEnum.Success, "Your password has been changed.", account.Mail,
                BuildLogin(account, Store.NewSession(account)));
        }

        private static string NewTemporaryPassword()
        {
            const string letters = "abcdefghjkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            return "Tmp-" + new string(Enumerable.Range(0, 8).Select(_ => letters[random.Next(letters.Length)]).ToArray());
        }

        #endregion

        #region SSO settings and theme, swap company, delegated access

        /// <summary>ssoConfigurationAndCompanyTheme/: the SSO settings of the mail's company and its theme, where it has them.</summary>
        [Endpoint("ssoConfigurationAndCompanyTheme")]
        private object CompanySsoSettingsAndTheme(Call call)
        {
            var account = Store.AccountByMail(call["userMail"]);
            var company = account == null ? null : Store.Company(account.CompanyId);
            CompanyTheme theme = null;
            if (company != null && company.Settings.TryGetValue("CompanyTheme", out var themeStr) && !string.IsNullOrWhiteSpace(themeStr))
                theme = themeStr.FromSerializedString<CompanyTheme>();
            return new BaseResponse<CompanyThemeAndSsoSettings>(ResultCodeEnum.Success, null, null, new CompanyThemeAndSsoSettings
            {
                CompanyTheme = theme,
                IsDefaultTheme = theme == null,
                SsoSettings = company?.Sso,
                SsoSignOnForwardingInformation = new SsoSignOnForwardingInformation { SsoSignOnConfigs = new List<SsoSignOnConfig>() }
            });
        }

        /// <summary>
        /// verifySSO/: where the mail's company signs its users on, the OpenID sign-in link of its identity provider
        /// for that login, which returns the code to this server's openid/ with the mail and landing page as state.
        /// </summary>
        [Endpoint("verifySSO")]
        private object VerifySso(Call call)
        {
            var account = Store.AccountByMail(call["email"]);
            var sso = account == null ? null : Store.Company(account.CompanyId)?.Sso;
            if (sso == null)
                return new ExternalRedirectionLinkResponse(ResultCodeEnum.Success, null, false);
            var link = $"{sso.AuthorityUri}authorize?client_id={Uri.EscapeDataString(sso.MobileClientId)}&response_type=code&scope=openid"
                + $"&login_hint={Uri.EscapeDataString(account.Mail)}&redirect_uri={Uri.EscapeDataString(BaseAddress.TrimEnd('/') + ServicePath + "openid/")}"
                + $"&state={Uri.EscapeDataString(account.Mail + ";" + call["landingPage"])}";
            return new ExternalRedirectionLinkResponse(ResultCodeEnum.Success, null, true, link, sso.CompanyDomain);
        }

        /// <summary>multiCompanies/swapCompany/: a session of the same login's account in the other company.</summary>
        [Endpoint("multiCompanies/swapCompany")]
        private object SwapCompany(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<LoginResult>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            Guid.TryParse(call["companyId"], out var companyId);
            var other = LoginAccounts(account).FirstOrDefault(a => a.CompanyId == companyId);
            if (other == null)
                return Fail<LoginResult>(ResultCodeEnum.NotFound, "You have no account in that company.");
            return BuildLogin(other, Store.NewSession(other));
        }

        /// <summary>delegatedUser/paging/: the delegated accesses the user may act in (those given to the user).</summary>
        [Endpoint("delegatedUser/paging")]
        private object DelegatedUsers(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<ListAndPagesCountResponse<ExtendedDelegatedUser>>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            var filter = call.Json<UserDelegatedFilter>();
            var beneficiary = DelegateOf(account, call.Token) ?? account;
            var list = LiveDelegations(beneficiary.CompanyId)
                .Where(d => d.User_Id == beneficiary.Id)
                .Where(d => filter?.UserRights == null || d.UserRights.HasFlag(filter.UserRights.Value))
                .Select(d => ToExtendedDelegatedUser(d))
                .Where(d => d != null)
                .ToList();
            return new ListAndPagesCountResponse<ExtendedDelegatedUser>(ResultCodeEnum.Success, null, list, 1, list.Count);
        }

        /// <summary>
        /// delegatedUser/switchUser/: with a delegation's id, a session in its owner's name for the user it was given
        /// to; without one, back to the user's own account.
        /// </summary>
        [Endpoint("delegatedUser/switchUser")]
        private object SwitchUser(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<LoginResult>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            var request = call.Json<UserDelegatedRelationRequest>();
            var self = DelegateOf(account, call.Token) ?? account;
            if (request?.Id == null)
                return BuildLogin(self, Store.NewSession(self));

            var delegation = LiveDelegations(self.CompanyId).FirstOrDefault(d => d.Id == request.Id.Value && d.User_Id == self.Id);
            var owner = delegation == null ? null : Store.Accounts.FirstOrDefault(a => a.Id == delegation.Owner_Id);
            if (owner == null)
                return Fail<LoginResult>(ResultCodeEnum.NotAllowed, "This delegated access is not yours.");
            var token = Store.NewSession(owner);
            owner.DelegateSessions[token] = delegation.Id;
            return BuildLogin(owner, token);
        }

        private IEnumerable<UserDelegatedRelation> LiveDelegations(Guid companyId)
        {
            var now = DateTime.UtcNow;
            return Store.Items.Where(i => i.Kind == DelegationKind && !i.Deleted && i.CompanyId == companyId)
                .Select(i => i.As<UserDelegatedRelation>())
                .Where(d => (d.StartDate == null || d.StartDate <= now) && (d.EndDate == null || d.EndDate > now));
        }

        /// <summary>The user acting in the account's name in that session, or null when the account's own user is.</summary>
        private Account DelegateOf(Account account, string token)
        {
            if (token == null || !account.DelegateSessions.TryGetValue(token, out var delegationId))
                return null;
            var delegation = Store.Find(DelegationKind, delegationId.ToString())?.As<UserDelegatedRelation>();
            return delegation == null ? null : Store.Accounts.FirstOrDefault(a => a.Id == delegation.User_Id);
        }

        private ExtendedDelegatedUser ToExtendedDelegatedUser(UserDelegatedRelation delegation)
        {
            var owner = Store.Accounts.FirstOrDefault(a => a.Id == delegation.Owner_Id);
            var user = Store.Accounts.FirstOrDefault(a => a.Id == delegation.User_Id);
            if (owner == null || user == null)
                return null;
            return new ExtendedDelegatedUser
            {
                Id = delegation.Id,
                User_Id = delegation.User_Id,
                Owner_Id = delegation.Owner_Id,
                UserRights = delegation.UserRights,
                CreationSource = delegation.CreationSource,
                StartDate = delegation.StartDate,
                EndDate = delegation.EndDate,
                OwnerFirstName = owner.FirstName,
                OwnerLastName = owner.LastName,
                OwnerMail = owner.Mail,
                UserFirstName = user.FirstName,
                UserLastName = user.LastName,
                UserMail = user.Mail,
                UserLanguage = user.Language,
                IsReadOnly = delegation.UserRights.HasFlag(UserRightsEnum.ReadOnly)
            };
        }

        #endregion

        #region One-click sign-up

        /// <summary>
        /// oneClick/: a new mail is first asked for the code a mail sends it (the server cannot tell a person from a
        /// robot otherwise); with that code, the sign-up's defaults and the countries and currencies to pick from.
        /// </summary>
        [Endpoint("oneClick")]
        private object OneClickSignUpInformation(Call call)
        {
            var mail = call["email"]?.Trim();
            if (!mail.IsValidEmail())
                return Fail<OneClickSignUpResult>(ResultCodeEnum.InvalidArgument, "Enter a valid e-mail address.");
            if (Store.AccountByMail(mail) != null)
                return Fail<OneClickSignUpResult>(ResultCodeEnum.UserEmailExists, "An account already uses this e-mail address: sign in instead.");

            var code = Store.Find(SignUpCodeKind, mail.ToLowerInvariant())?.Data?["Code"]?.ToString();
            var validationCode = call["validationCode"]?.Trim();
            if (string.IsNullOrEmpty(validationCode))
            {
                SendSignUpCode(mail);
                return Fail<OneClickSignUpResult>(ResultCodeEnum.PotentialBot, $"Enter the validation code sent to {mail}.");
            }
            if (validationCode != code)
                return Fail<OneClickSignUpResult>(ResultCodeEnum.PotentialBotValidationCodeFailed, "This validation code is not the one sent to you.");

            var template = Store.Companies.First();
            var language = (call["language"] ?? "en").ToLowerInvariant();
            CountriesManager.Init();
            return new OneClickSignUpResult
            {
                ResultCode = ResultCodeEnum.Success,
                Country = template.CountryCode,
                Currency = template.Currency,
                Language = BaseLocalizedResourceManager.AcceptedLanguages.Contains(language) ? language : "en",
                SignupCountries = CountriesManager.Current["en"].AllCountries.Select(c => new Country(c)).ToList(),
                // Currency names by language, as the sign-up page reads them (the names ship in English only).
                SignupCurrencies = CountriesManager.GetCurrenciesNames().Select(c => new CurrencyFromJson
                {
                    Code = c.Code,
                    Name = BaseLocalizedResourceManager.AcceptedLanguages.ToDictionary(l => l, l => c.Name["en"]),
                    Countries = c.Countries,
                    Popularity = c.Popularity,
                    Digits = c.Digits
                }).ToList(),
                EmailNature = EmailNature.Professional
            };
        }

        /// <summary>resendValidationCode/: the sign-up code again (a new one when none is pending).</summary>
        [Endpoint("resendValidationCode")]
        private object ResendValidationCode(Call call)
        {
            var mail = call["mail"]?.Trim();
            if (!mail.IsValidEmail())
                return new ResendValidationMailResponse(ResultCodeEnum.InvalidArgument, "Enter a valid e-mail address.", mail);
            if (Store.AccountByMail(mail) != null)
                return new ResendValidationMailResponse(ResultCodeEnum.UserEmailExists, "An account already uses this e-mail address: sign in instead.", mail);
            SendSignUpCode(mail);
            return new ResendValidationMailResponse(ResultCodeEnum.Success, $"A new validation code has been sent to {mail}.", mail);
        }

        /// <summary>oneClick/confirmationEmail/: the mail that confirms the address, as the app writes it.</summary>
        [Endpoint("oneClick/confirmationEmail")]
        private object SendConfirmationEmail(Call call)
        {
            var input = call.Json<ConfirmationEmailInput>();
            if (!(input?.Mail).IsValidEmail())
                return Fail<BaseResponse>(ResultCodeEnum.InvalidArgument, "Enter a valid e-mail address.");
            Log.WriteLine($"server: mail to {input.Mail}: {input.Subject}");
            return new BaseResponse(ResultCodeEnum.Success);
        }

        private void SendSignUpCode(string mail)
        {
            var item = Store.Find(SignUpCodeKind, mail.ToLowerInvariant());
            var code = item?.Data?["Code"]?.ToString() ?? random.Next(100000, 1000000).ToString();
            Store.Put(SignUpCodeKind, mail.ToLowerInvariant(), Guid.Empty, null, new { Code = code });
            Log.WriteLine($"server: mail to {mail}: your validation code is {code}");
        }

        /// <summary>
        /// createCompany: the company and its admin, who is signed in at once; the welcome mail carries a temporary
        /// password for the next sign-in. The company starts with the configuration of the data file's first company.
        /// </summary>
        [Endpoint("createCompany")]
        private object CreateCompany(Call call)
        {
            var input = call.Json<CreateCompanyInput>();
            var mail = (input?.AdminMail ?? input?.Mail)?.Trim();
            if (!mail.IsValidEmail())
                return Fail<CreateCompanyResponse>(ResultCodeEnum.InvalidArgument, "Enter a valid e-mail address.");
            if (Store.AccountByMail(mail) != null)
                return Fail<CreateCompanyResponse>(ResultCodeEnum.UserEmailExists, "An account already uses this e-mail address: sign in instead.");
            var codeItem = Store.Find(SignUpCodeKind, mail.ToLowerInvariant());
            if (codeItem != null && !codeItem.Deleted && input.ValidationCode != codeItem.Data?["Code"]?.ToString())
                return Fail<CreateCompanyResponse>(ResultCodeEnum.PotentialBotValidationCodeFailed, "This validation code is not the one sent to you.");

            var template = Store.Companies.First();
            var now = DateTime.UtcNow;
            var company = new Company
            {
                Id = Guid.NewGuid(),
                Name = string.IsNullOrWhiteSpace(input.Name) ? input.DisplayName : input.Name.Trim(),
                Mail = mail,
                CountryCode = (input.CountryCode ?? input.AdminCountryCode ?? template.CountryCode).ToUpperInvariant(),
                Currency = (input.Currency ?? input.AdminCurrency ?? template.Currency).ToUpperInvariant(),
                CreationDate = now,
                ConfigurationFrom = template.Id
            };
            var account = new Account
            {
                Id = Guid.NewGuid(),
                CompanyId = company.Id,
                Mail = mail,
                MailAlias = input.AdminMailAlias,
                FirstName = input.AdminFirstName,
                LastName = input.AdminLastName,
                Language = string.IsNullOrWhiteSpace(input.Language) ? "EN" : input.Language.ToUpperInvariant(),
                IsManager = true,
                IsAdmin = true,
                IsTOSSigned = input.IsTOSSigned,
                CreationDate = now,
                TemporaryPassword = NewTemporaryPassword()
            };
            Store.Companies.Add(company);
            Store.Accounts.Add(account);
            if (codeItem != null)
                Store.Items.Remove(codeItem);
            Log.WriteLine($"server: mail to {mail}: welcome to {company.Name}; sign in with the temporary password {account.TemporaryPassword}");
            return new CreateCompanyResponse(ResultCodeEnum.Success, null, company.Id, BuildLogin(account, Store.NewSession(account)));
        }

        /// <summary>companyInfosV2/autocomplete/: the company registries only the product's server reaches: no result.</summary>
        [Endpoint("companyInfosV2/autocomplete")]
        private object CompaniesAutoComplete(Call call)
        {
            return new CompaniesSearchResultResponse(ResultCodeEnum.Success,
                new CompaniesSearchResultBackwardsCompatible(CompanyInfoProviderName.EASummerchant, true, null, new List<CompanyAutoCompleteBackwardsCompatible>()));
        }

        /// <summary>updateCompany/additionalInformation/: the company's size, industry (and name, address) from its admin.</summary>
        [Endpoint("updateCompany/additionalInformation")]
        private object UpdateCompanyAdditionalInformation(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<BaseResponse>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            var input = call.Json<UpdateCompanyInput>();
            if (input == null || (input.Id != Guid.Empty && input.Id != account.CompanyId))
                return Fail<BaseResponse>(ResultCodeEnum.NotAllowed, "This is not your company.");
            if (!account.IsAdmin)
                return Fail<BaseResponse>(ResultCodeEnum.NotAdmin, "Only an administrator of the company can change it.");
            var company = Store.Company(account.CompanyId);
            if (!string.IsNullOrWhiteSpace(input.Name))
                company.Name = input.Name.Trim();
            if (!string.IsNullOrWhiteSpace(input.Address))
                company.Address = input.Address;
            company.CompanySize = input.CompanySize ?? company.CompanySize;
            company.CompanyIndustry = input.CompanyIndustry ?? company.CompanyIndustry;
            return new BaseResponse(ResultCodeEnum.Success);
        }

        #endregion

        #region The user's own updates

        /// <summary>updateUser/: the user's names, language, job title, and the terms once signed.</summary>
        [Endpoint("updateUser")]
        private object UpdateUser(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<UpdateUserResponse>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            var input = call.Json<UpdateUserInput>();
            var target = input == null ? null : Store.Accounts.FirstOrDefault(a => a.Id == input.Id);
            if (target == null || target.CompanyId != account.CompanyId || (target != account && !account.IsAdmin))
                return Fail<UpdateUserResponse>(ResultCodeEnum.NotAllowed, "You cannot change this user.");

            target.FirstName = input.FirstName ?? target.FirstName;
            target.LastName = input.LastName ?? target.LastName;
            target.Language = string.IsNullOrWhiteSpace(input.Language) ? target.Language : input.Language.ToUpperInvariant();
            target.JobTitle = input.JobTitle ?? target.JobTitle;
            target.MailAlias = input.MailAlias ?? target.MailAlias;
            target.LocalCurrency = input.LocalCurrency ?? target.LocalCurrency;
            // Terms once signed stay signed.
            target.IsTOSSigned |= input.IsTOSSigned;
            return new UpdateUserResponse(ResultCodeEnum.Success, null, null);
        }

        /// <summary>updateSettings/: the user's own settings page; answers the user's data as they now stand.</summary>
        [Endpoint("updateSettings")]
        private object UpdateSettings(Call call)
        {
            var account = call.User;
            if (account == null)
                return Fail<UpdateSettingsResponse>(ResultCodeEnum.NotAllowed, "Your session has ended: please sign in again.");
            var input = call.Json<UpdateSettingsInput>();
            if (input == null)
                return Fail<UpdateSettingsResponse>(ResultCodeEnum.InvalidArgument, "Nothing to change.");

            account.FirstName = input.FirstName ?? account.FirstName;
            account.LastName = input.LastName ?? account.LastName;
            account.Language = string.IsNullOrWhiteSpace(input.Language) ? account.Language : input.Language.ToUpperInvariant();
            account.Address = input.Address;
            account.City = input.City ?? account.City;
            account.ZipCode = input.ZipCode;
            account.PhoneNumber = input.PhoneNumber;
            account.FaxNumber = input.FaxNumber;
            account.MailAlias = input.MailAlias ?? account.MailAlias;
            account.UseGps = input.UseGps ?? account.UseGps;
            var settings = input.GetConfigurationSettings();
            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    if (setting.Value == null)
                        account.Settings.Remove(setting.Key);
                    else
                        account.Settings[setting.Key] = setting.Value;
                }
            }
            return new UpdateSettingsResponse(ResultCodeEnum.Success, null, BuildLogin(account, call.Token));
        }

        #endregion

        #region The user's data

        /// <summary>The accounts of the same login (mail), the account given first.</summary>
        private IEnumerable<Account> LoginAccounts(Account account) =>
            new[] { account }.Concat(Store.Accounts.Where(a => a != account && string.Equals(a.Mail, account.Mail, StringComparison.OrdinalIgnoreCase)));

        /// <summary>The session's answer: the user's data as the app reads it after login (LoginResult).</summary>
        private LoginResult BuildLogin(Account account, string token)
        {
            var company = Store.Company(account.CompanyId);
            TakeConfiguration(company);
            var logins = LoginAccounts(account).ToList();
            var managers = Store.Accounts.Where(a => a.CompanyId == account.CompanyId && a.IsManager).ToList();
            var manager = managers.FirstOrDefault(a => a != account);
            var selfManager = manager == null && account.IsManager;

            var result = new LoginResult
            {
                ResultCode = ResultCodeEnum.Success,
                Id = account.Id,
                Login_Id = Store.AccountByMail(account.Mail).Id,
                UserToken = token,
                ExpirationDate = DateTime.UtcNow.AddDays(30),
                FirstName = account.FirstName,
                LastName = account.LastName,
                Mail = account.Mail,
                MailAlias = account.MailAlias,
                Address = account.Address,
                City = account.City,
                ZipCode = account.ZipCode,
                PhoneNumber = account.PhoneNumber,
                FaxNumber = account.FaxNumber,
                Language = account.Language,
                CreationDate = account.CreationDate,
                CountryCode = company.CountryCode,
                Currency = company.Currency,
                LocalCurrency = account.LocalCurrency,
                LocalCountry = account.LocalCountry,
                IsTOSSigned = account.IsTOSSigned,
                HasPassword = account.Password != null,
                UseGps = account.UseGps,
                Company_Id = company.Id,
                Company = new CompanyResult
                {
                    Id = company.Id,
                    Name = company.Name,
                    Mail = company.Mail,
                    CountryCode = company.CountryCode,
                    Currency = company.Currency,
                    DateCreation = company.CreationDate,
                    Address = company.Address,
                    CompanySize = company.CompanySize,
                    CompanyIndustry = company.CompanyIndustry
                },
                UserType = account.IsAdmin ? UserType.Employee | UserType.Administrator : UserType.Employee,
                IsManagerOrValidator = account.IsManager,
                Manager_Id = manager?.Id ?? (selfManager ? account.Id : (Guid?)null),
                ManagerFullName = manager != null ? manager.FirstName + " " + manager.LastName : null,
                IsSelfManager = selfManager,
                CanSubmit = manager != null || selfManager,
                IsReviewer = false,
                IsSelfReviewer = false,
                IsAllowedToUse = true,
                CompanyConfigurationSettings = new Dictionary<string, string>(company.Settings),
                UserConfigurationSettings = new Dictionary<string, string>(account.Settings),
                // Only a login in several companies has companies to swap between.
                UserCompanies = logins.Count < 2 ? null : logins
                    .Select(a => new { Account = a, Company = Store.Company(a.CompanyId) })
                    .Select(l => new LightUserCompanyResult { Id = l.Company.Id, Name = l.Company.Name, Mail = l.Account.Mail })
                    .ToList()
            };

            var self = DelegateOf(account, token);
            if (self != null)
            {
                var delegation = Store.Find(DelegationKind, account.DelegateSessions[token].ToString()).As<UserDelegatedRelation>();
                result.DelegatedUserId = self.Id;
                result.DelegatedUserMail = self.Mail;
                result.DelegatedUserFullName = self.FirstName + " " + self.LastName;
                result.DelegatedUserRights = delegation.UserRights;
                result.DelegationTypeEnum = DelegationTypeEnum.InternalUser;
            }
            return result;
        }

        /// <summary>
        /// A company to start from another's configuration takes it: the settings and fields it has none of, and
        /// a copy of each company-wide item (new ids, and the references between the copies and to the company
        /// changed to match).
        /// </summary>
        private void TakeConfiguration(Company company)
        {
            var template = company.ConfigurationFrom == null ? null : Store.Company(company.ConfigurationFrom.Value);
            company.ConfigurationFrom = null;
            if (template == null || template == company)
                return;

            foreach (var setting in template.Settings)
                if (!company.Settings.ContainsKey(setting.Key))
                    company.Settings[setting.Key] = setting.Value;
            foreach (var field in typeof(Company).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !CompanyOwnFields.Contains(f.Name)))
            {
                var value = field.GetValue(company);
                var templateValue = field.GetValue(template);
                if (templateValue != null && (value == null || value is ICollection collection && collection.Count == 0))
                    field.SetValue(company, JToken.FromObject(templateValue).ToObject(field.FieldType));
            }

            var items = Store.Items.Where(i => i.CompanyId == template.Id && i.UserId == null && !i.Deleted && !UserDataKinds.Contains(i.Kind)).ToList();
            var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { [template.Id.ToString()] = company.Id.ToString() };
            foreach (var item in items)
                ids[item.Id] = Guid.TryParse(item.Id, out _) ? Guid.NewGuid().ToString() : company.Id.ToString("N") + "-" + item.Id;
            foreach (var item in items)
            {
                var data = item.Data?.DeepClone();
                var values = data is JContainer container ? container.DescendantsAndSelf().OfType<JValue>().ToList() : new List<JValue>();
                foreach (var value in values)
                {
                    if ((value.Type == JTokenType.String || value.Type == JTokenType.Guid) && Guid.TryParse(value.ToString(), out _)
                        && ids.TryGetValue(value.ToString(), out var newId))
                        value.Value = newId;
                }
                Store.Put(item.Kind, ids[item.Id], company.Id, null, data);
            }
        }

        #endregion
    }
}
