// Stand-in for the product's back-end server: what it holds. One plain state file (state.json) in the server's
// state directory, begun from the data file that ships beside the code (data.json: one company, its
// configuration, an employee and a manager), and the files the app uploads under files/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrateraServer
{
    public sealed class Company
    {
        public Guid Id;
        public string Name;
        public string Mail;
        public string CountryCode;
        public string Currency;
        /// <summary>Company settings as the app reads them (CompanyConfigurationSettings).</summary>
        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        // sync: the company's configuration each sync answers (Settings above is its CompanyConfigStr, theme included).
        /// <summary>Mileage scales as the app reads SyncResult.MileageConfigStr: a list of MileagesConfiguration.</summary>
        public JToken MileageConfig;
        /// <summary>Per diem tables as the app reads SyncResult.PerDiemConfigStr: a list of PerDiemConfiguration.</summary>
        public JToken PerDiemConfig;
        /// <summary>Exchange rates (currencies/): what one unit of each currency is worth in the company's currency.</summary>
        public Dictionary<string, decimal> CurrencyRates;
        // Accounts (Accounts.cs): what sign-up and its company step give a company.
        public DateTime CreationDate;
        public string Address;
        public int? CompanySize;
        public string CompanyIndustry;
        /// <summary>
        /// A company that starts with another's configuration (its settings and its company-wide items): a
        /// signed-up company, or one the data file gives without its own. Taken on its first login, then cleared.
        /// </summary>
        public Guid? ConfigurationFrom;
        /// <summary>The company's single sign-on (its type, domain, identity provider and client id), or none.</summary>
        public NoteDeFraisPortable.Model.SSOSettings Sso;
    }

    public sealed class Account
    {
        public Guid Id;
        public Guid CompanyId;
        public string Mail;
        public string Password;
        public string FirstName;
        public string LastName;
        public string Language = "EN";
        public bool IsManager;
        /// <summary>Set by a forgotten-password request: login with it answers that the password must be changed.</summary>
        public string TemporaryPassword;
        /// <summary>User settings as the app reads them (UserConfigurationSettings).</summary>
        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        // Accounts (Accounts.cs): the user's data in LoginResult, the password reset, delegated sessions.
        // A login (a mail) in two companies is one account in each, with the same mail and password.
        public bool IsAdmin;
        public bool IsTOSSigned = true;
        public DateTime CreationDate;
        public string Address;
        public string City;
        public string ZipCode;
        public string PhoneNumber;
        public string FaxNumber;
        public string MailAlias;
        public string JobTitle;
        public string LocalCurrency;
        public bool UseGps;
        /// <summary>Given by a login with the temporary password: the reset call must bring it back before it expires.</summary>
        public string ResetCode;
        public DateTime? ResetCodeExpiration;
        /// <summary>Sessions of this account opened by a delegate (switchUser): token -> the delegation's id.</summary>
        public Dictionary<string, Guid> DelegateSessions = new Dictionary<string, Guid>();

        // Per diem: a user based in another country than the company's (LoginResult.LocalCountry), or none.
        public string LocalCountry;
        /// <summary>The user's own per diem tables as the app reads SyncResult.UserPerDiemConfigStr (they replace the company's), or none.</summary>
        public JToken PerDiemConfig;
    }

    /// <summary>
    /// One thing the server keeps by id: an expense, a report, a vehicle, a contact, a category ... of a company
    /// (and of a user, where it is one user's), as the app sent it or as the data file gives it, with the store
    /// version at which it last changed (a sync answers what changed since the version it was given).
    /// </summary>
    public sealed class Item
    {
        public string Kind;
        public string Id;
        public Guid CompanyId;
        public Guid? UserId;
        public long Version;
        public bool Deleted;
        public JToken Data;

        public T As<T>() => Data.ToObject<T>(Store.Serializer);
    }

    public sealed class Store
    {
        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        /// <summary>One serializer with those settings, for the items' data.</summary>
        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettings);

        private string directory;

        public List<Company> Companies = new List<Company>();
        public List<Account> Accounts = new List<Account>();
        /// <summary>Live session tokens -> account id.</summary>
        public Dictionary<string, Guid> Sessions = new Dictionary<string, Guid>();
        public List<Item> Items = new List<Item>();
        /// <summary>The version of the last change; each change takes the next one.</summary>
        public long Version;

        public static Store Open(string stateDirectory, string dataFile)
        {
            Directory.CreateDirectory(Path.Combine(stateDirectory, "files"));
            var state = Path.Combine(stateDirectory, "state.json");
            var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(File.Exists(state) ? state : dataFile), JsonSettings);
            store.directory = stateDirectory;
            return store;
        }

        public void Save() => File.WriteAllText(Path.Combine(directory, "state.json"), JsonConvert.SerializeObject(this, JsonSettings));

        public Company Company(Guid id) => Companies.FirstOrDefault(c => c.Id == id);

        public Account AccountByMail(string mail) => Accounts.FirstOrDefault(a => string.Equals(a.Mail, mail?.Trim(), StringComparison.OrdinalIgnoreCase));

        public Account AccountOfSession(string token) =>
            token != null && Sessions.TryGetValue(token, out var id) ? Accounts.FirstOrDefault(a => a.Id == id) : null;

        public string NewSession(Account account)
        {
            var token = Guid.NewGuid().ToString("N");
            Sessions[token] = account.Id;
            return token;
        }

        /// <summary>Keeps (or replaces) the item of that kind and id, at the next version.</summary>
        public Item Put(string kind, string id, Guid companyId, Guid? userId, object data, bool deleted = false)
        {
            var item = Find(kind, id);
            if (item == null)
                Items.Add(item = new Item { Kind = kind, Id = id });
            item.CompanyId = companyId;
            item.UserId = userId;
            item.Deleted = deleted;
            item.Data = data == null ? item.Data : JToken.FromObject(data, Serializer);
            item.Version = ++Version;
            return item;
        }

        public Item Find(string kind, string id) =>
            Items.FirstOrDefault(i => i.Kind == kind && string.Equals(i.Id, id, StringComparison.OrdinalIgnoreCase));

        /// <summary>The live items of that kind a user of the company sees: the company's own and the user's.</summary>
        public IEnumerable<Item> Of(string kind, Account account) =>
            Items.Where(i => i.Kind == kind && !i.Deleted && i.CompanyId == account.CompanyId && (i.UserId == null || i.UserId == account.Id));

        /// <summary>Those items, deleted ones too, changed after the version given.</summary>
        public IEnumerable<Item> ChangedSince(string kind, Account account, long since) =>
            Items.Where(i => i.Kind == kind && i.Version > since && i.CompanyId == account.CompanyId && (i.UserId == null || i.UserId == account.Id));

        public void SaveFile(string id, byte[] content) => File.WriteAllBytes(FilePath(id), content);

        public byte[] ReadFile(string id) => File.Exists(FilePath(id)) ? File.ReadAllBytes(FilePath(id)) : null;

        public void DeleteFile(string id) => File.Delete(FilePath(id));

        private string FilePath(string id) => Path.Combine(directory, "files", string.Concat(id.Split(Path.GetInvalidFileNameChars())));
    }
}
