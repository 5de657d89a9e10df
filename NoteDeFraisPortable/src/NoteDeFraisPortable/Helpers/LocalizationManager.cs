using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json.Linq;
using static NoteDeFraisPortable.Constants;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// Localization manager to read language and localize text
    /// </summary>
    public class LocalizationManager : BaseLocalizedResourceManager, ILocalizer
    {
        /// <summary>
        /// This is the prefix of company settings that override a string. The full key is
        /// "Localize.{language}.{key}".
        /// </summary>
        public const string LocalizedKeyPrefix = "Localize.";

        /// <summary>
        /// The environment we are in, backend or phone?
        /// </summary>
        public static LocalizationEnvironment DefaultEnvironment { get; private set; } = LocalizationEnvironment.Service;

        /// <summary>
        /// Strings are cached per environment and lowercase language. They are loaded once and
        /// shared by every manager of that pair.
        /// </summary>
        private static ConcurrentDictionary<(LocalizationEnvironment, string), IReadOnlyDictionary<string, string>> CachedLocalizationStrings { get; } = new ConcurrentDictionary<(LocalizationEnvironment, string), IReadOnlyDictionary<string, string>>();

        /// <summary>
        /// This holds one manager per pair with no overrides. Managers with a context or company
        /// strings are built fresh and are not stored here.
        /// </summary>
        private static ConcurrentDictionary<(LocalizationEnvironment, string), LocalizationManager> CachedDefaultManagers { get; } = new ConcurrentDictionary<(LocalizationEnvironment, string), LocalizationManager>();

        /// <summary>
        /// The backend manager is built on first use from the ".backend.txt" resource. It takes the
        /// first accepted language and uses no environment file.
        /// </summary>
        private static readonly Lazy<LocalizationManager> CachedBackendLocalizationManager = new Lazy<LocalizationManager>(() => new LocalizationManager(AcceptedLanguages.First(), LoadBackendLocalizationStrings(), null, null, null));

        /// <summary>
        /// Vowels, used to find if the word start with a vowel
        /// </summary>
        private static readonly char[] vowels = { 'a', 'e', 'i', 'o', 'u' };
        /// <summary>
        /// These are Italian onsets that take the lo/gli/uno article forms.
        /// </summary>
        private static readonly List <string> italianChar = new List<string>() { "ps", "x", "z", "gn", "pn" };

        /// <summary>
        /// Maps an uppercase two-letter country code to a lowercase language code and is read only
        /// by GetLanguageFromCompanyCountry, which upper-cases its input before the lookup. The
        /// values are only "en", "es" and "fr", so every listed country resolves to one of those
        /// three languages. A country that is not listed never reaches this table's values and gets
        /// that method's own fallback instead.
        /// </summary>
        public static readonly Dictionary<string, string> CountryCodeToLanguageCode = new Dictionary<string, string>()
        {
            { "AD", "en" }, { "AE", "en" }, { "AF", "en" }, { "AG", "en" }, { "AI", "en" }, { "AL", "en" }, { "AM", "en" }, { "AO", "en" },
            { "AQ", "en" }, { "AR", "es" }, { "AS", "en" }, { "AT", "en" }, { "AU", "en" }, { "AW", "en" }, { "AX", "en" }, { "AZ", "en" },
            { "BA", "en" }, { "BB", "en" }, { "BD", "en" }, { "BE", "fr" }, { "BF", "fr" }, { "BG", "en" }, { "BH", "en" }, { "BI", "fr" },
            { "BJ", "fr" }, { "BL", "fr" }, { "BM", "en" }, { "BN", "en" }, { "BO", "es" }, { "BQ", "en" }, { "BR", "en" }, { "BS", "en" },
            { "BT", "en" }, { "BV", "en" }, { "BW", "en" }, { "BY", "en" }, { "BZ", "en" },
            { "CA", "en" }, { "CC", "en" }, { "CD", "fr" }, { "CF", "fr" }, { "CG", "fr" }, { "CH", "fr" }, { "CI", "fr" }, { "CK", "en" },
            { "CL", "es" }, { "CM", "en" }, { "CN", "en" }, { "CO", "es" }, { "CR", "es" }, { "CU", "es" }, { "CV", "en" }, { "CW", "en" },
            { "CX", "en" }, { "CY", "en" }, { "CZ", "en" },
            { "DE", "en" }, { "DJ", "fr" }, { "DK", "en" }, { "DO", "es" }, { "DZ", "en" },
            { "EC", "es" }, { "EE", "en" }, { "EG", "en" }, { "EH", "en" }, { "ER", "en" }, { "ES", "es" }, { "ET", "en" },
            { "FI", "en" }, { "FJ", "en" }, { "FK", "en" }, { "FM", "en" }, { "FO", "en" }, { "FR", "fr" },
            { "GA", "fr" }, { "GB", "en" }, { "DH", "en" }, { "GE", "en" }, { "GF", "fr" }, { "GG", "en" }, { "GH", "en" }, { "GI", "en" },
            { "GL", "en" }, { "GM", "en" }, { "GN", "fr" }, { "GP", "fr" }, { "GQ", "en" }, { "GR", "en" }, { "GS", "en" }, { "GT", "es" },
            { "GU", "en" }, { "GW", "en" }, { "GY", "en" },
            { "HK", "en" }, { "HM", "en" }, { "HN", "es" }, { "HR", "en" }, { "HT", "fr" }, { "HU", "en" },
            { "ID", "en" }, { "IE", "en" }, { "IL", "en" }, { "IM", "en" }, { "IN", "en" }, { "IO", "en" }, { "IQ", "en" }, { "IR", "en" },
            { "IS", "en" }, { "IT", "fr" },
            { "JE", "en" }, { "JM", "en" }, { "JO", "en" }, { "JP", "en" },
            { "KE", "en" }, { "KG", "en" }, { "KH", "en" }, { "KI", "en" }, { "KM", "fr" }, { "KN", "en" }, { "KP", "en" }, { "KR", "en" },
            { "KW", "en" }, { "KY", "en" }, { "KZ", "en" },
            { "LA", "en" }, { "LB", "fr" }, { "LC", "en" }, { "LI", "en" }, { "LK", "en" }, { "LR", "en" }, { "LS", "en" }, { "LT", "en" },
            { "LU", "en" }, { "LV", "en" }, { "LY", "en" },
            { "MA", "fr" }, { "MC", "fr" }, { "MD", "fr" }, { "ME", "en" }, { "MF", "fr" }, { "MG", "fr" }, { "MH", "en" }, { "MK", "en" },
            { "ML", "fr" }, { "MM", "en" }, { "MN", "en" }, { "MO", "en" }, { "MP", "en" }, { "MQ", "fr" }, { "MR", "fr" }, { "MS", "en" },
            { "MT", "en" }, { "MU", "en" }, { "MV", "en" }, { "MW", "en" }, { "MX", "es" }, { "MY", "en" }, { "MZ", "en" },
            { "NA", "en" }, { "NC", "fr" }, { "NE", "fr" }, { "NF", "en" }, { "NG", "en" }, { "NI", "es" }, { "NL", "en" }, { "NO", "en" },
            { "NP", "en" }, { "NR", "en" }, { "NU", "en" }, { "NZ", "en" },
            { "OM", "en" },
            { "PA", "es" }, { "PE", "es" }, { "PF", "fr" }, { "PG", "en" }, { "PH", "en" }, { "PK", "en" }, { "PL", "en" }, { "PM", "fr" },
            { "PN", "en" }, { "PR", "en" }, { "PS", "en" }, { "PT", "en" }, { "PW", "en" }, { "PY", "es" },
            { "QA", "en" },
            { "RE", "fr" }, { "RO", "en" }, { "RS", "en" }, { "RU", "en" }, { "RW", "en" },
            { "SA", "en" }, { "SB", "en" }, { "SC", "en" }, { "SD", "en" }, { "SE", "en" }, { "SG", "en" }, { "SH", "en" }, { "SI", "en" },
            { "SJ", "en" }, { "SK", "en" }, { "SL", "en" }, { "SM", "en" }, { "SN", "fr" }, { "SO", "en" }, { "SR", "en" }, { "ST", "en" },
            { "SS", "en" }, { "SV", "es" }, { "SX", "en" }, { "SY", "en" }, { "SZ", "en" },
            { "TC", "en" }, { "TD", "fr" }, { "TF", "fr" }, { "TG", "fr" }, { "TH", "en" }, { "TJ", "en" }, { "TK", "en" }, { "TL", "en" },
            { "TM", "en" }, { "TN", "fr" }, { "TO", "en" }, { "TR", "en" }, { "TT", "en" }, { "TV", "en" }, { "TW", "en" }, { "TZ", "en" },
            { "UA", "en" }, { "UG", "en" }, { "UM", "en" }, { "US", "en" }, { "UY", "es" }, { "UZ", "en" },
            { "VA", "en" }, { "VC", "en" }, { "VE", "es" }, { "VG", "en" }, { "VI", "en" }, { "VN", "en" }, { "VU", "en" },
            { "WF", "fr" }, { "WS", "en" },
            { "YE", "en" }, { "YT", "fr" },
            { "ZA", "en" }, { "ZM", "en" }, { "ZW", "en" }
        };

       
        /// <summary>
        /// Every resource lookup goes through this one assembly. The localization text files must
        /// therefore be embedded in the assembly that defines LocalizationManager, because
        /// resources embedded in any other assembly are never listed or opened.
        /// </summary>
        private static Assembly AssemblyWithResources { get => typeof(LocalizationManager).Assembly; }

        /// <summary>
        /// Holds either the shared cached dictionary itself, when the constructor got no overrides,
        /// or a private copy with overrides written in. The shared instance is reused by every
        /// manager of the same environment and language, so code holding this property must treat
        /// it as read-only even when it happens to be a Dictionary underneath.
        /// </summary>
        public IReadOnlyDictionary<string, string> LocalizationStrings { get; }

        /// <summary>
        /// Stored exactly as passed to the constructor. GetLocalizationManager lowercases it first,
        /// while the backend manager uses the first accepted language as it stands. The IsLanguage
        /// checks lowercase it again, so case does not matter there, but
        /// IsFieldNameMasculineByDefault compares it as it is.
        /// </summary>
        public string Language { get; }

        /// <summary>
        /// Never null once the constructor has run. It is either the context built from the default
        /// strings or a merge of an override context with those defaults. ParseLocalizedString
        /// still falls back to the defaults for any name or gender that is null inside it.
        /// </summary>
        public LocContext LocContext { get; }

        /// <summary>
        /// Create a LocalizationManager initializer
        /// </summary>
        /// <param name="language">The language of the returned manager</param>
        /// <param name="defaultLocalizationStrings">The strings of the localization manager</param>
        /// <param name="overriddenLocalizationStrings">The strings that will replace the default ones</param>
        /// <param name="defaultLocContext">The default localization context for this language</param>
        /// <param name="overridenLocContext">Overriden localization context : for example the default employee field name could be overriden by custom field name in company settings</param>

        private LocalizationManager(string language, IReadOnlyDictionary<string, string> defaultLocalizationStrings, Dictionary<string, string> overriddenLocalizationStrings, LocContext defaultLocContext, LocContext overridenLocContext)
        {
            // Language is assigned before anything else because the default context built further
            // down reads Language for the per-language gender defaults. Moving this assignment
            // below that block would pass null to IsFieldNameMasculineByDefault, so every field
            // would take the "_" masculine defaults.
            Language = language;

            // With no overrides, the shared dictionary is kept by reference. Managers created by
            // GetLocalizationManager therefore cost no copy of the strings, however many contexts
            // are built on top of them.
            if (overriddenLocalizationStrings == null)
            {
                LocalizationStrings = defaultLocalizationStrings;
            }
            else
            {
                // The defaults are copied before the overrides are written. The default dictionary
                // is shared through CachedLocalizationStrings and must not change for other
                // callers.
                Dictionary<string, string> cloneDefaultLocalizationStrings = new Dictionary<string, string>((IDictionary<string, string>)defaultLocalizationStrings);
                foreach (var item in overriddenLocalizationStrings)
                {
                    // An override replaces a default with the same key or adds a new key. Keys
                    // that are not overridden keep their default value.
                    cloneDefaultLocalizationStrings[item.Key] = item.Value;
                }
                // The merged copy belongs to this manager alone. A later
                // CloneWithCustomStringsFromSettings call treats it as the defaults and copies it
                // again before adding its own overrides, so this copy is not changed afterwards.
                LocalizationStrings = cloneDefaultLocalizationStrings;
            }

            // When no default context is given, the field names are read from the
            // "invoice.form.default…Name" strings and the genders come from the per-language
            // defaults.
            if (defaultLocContext == null)
            {
                // The names are read from LocalizationStrings after the overrides were applied. An
                // override dictionary that holds one of the default-name keys therefore changes
                // that name, but only when no default context is passed in.
                // CloneWithCustomStringsFromSettings passes its existing context, so for clones
                // this block is skipped and the names stay as they were. A missing default-name
                // key leaves that name null.
                defaultLocContext = new LocContext(
                    language,
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.Project), IsFieldNameMasculineByDefault(Language, CustomFieldName.Project),
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.Report), IsFieldNameMasculineByDefault(Language, CustomFieldName.Report),
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.Employee), IsFieldNameMasculineByDefault(Language, CustomFieldName.Employee),
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.Manager), IsFieldNameMasculineByDefault(Language, CustomFieldName.Manager),
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.MissionOrder), IsFieldNameMasculineByDefault(Language, CustomFieldName.MissionOrder),
                    GetDefaultFieldName(LocalizationStrings, CustomFieldName.Proof), IsFieldNameMasculineByDefault(Language, CustomFieldName.Proof));
            }

            // Without an override context, the default context is used as it is. When the caller
            // supplied defaultLocContext, this manager shares that same instance rather than
            // holding a copy.
            if (overridenLocContext == null)
            {
                LocContext = defaultLocContext;
            }
            else
            {
                // Each field name and gender falls back on its own. An override that sets only the
                // project name keeps every other default.
                LocContext = new LocContext(language,
                    overridenLocContext.ProjectFieldName ?? defaultLocContext.ProjectFieldName, overridenLocContext.ProjectFieldIsMasculine ?? defaultLocContext.ProjectFieldIsMasculine,
                    overridenLocContext.ReportFieldName ?? defaultLocContext.ReportFieldName, overridenLocContext.ReportFieldIsMasculine ?? defaultLocContext.ReportFieldIsMasculine,
                    overridenLocContext.EmployeeFieldName ?? defaultLocContext.EmployeeFieldName, overridenLocContext.EmployeeFieldIsMasculine ?? defaultLocContext.EmployeeFieldIsMasculine,
                    overridenLocContext.ManagerFieldName ?? defaultLocContext.ManagerFieldName, overridenLocContext.ManagerFieldIsMasculine ?? defaultLocContext.ManagerFieldIsMasculine,
                    overridenLocContext.MissionOrderFieldName ?? defaultLocContext.MissionOrderFieldName, overridenLocContext.MissionOrderFieldIsMasculine ?? defaultLocContext.MissionOrderFieldIsMasculine,
                    overridenLocContext.ProofFieldName ?? defaultLocContext.ProofFieldName, overridenLocContext.ProofFieldIsMasculine ?? defaultLocContext.ProofFieldIsMasculine
                    );
            }
        }

        /// <summary>
        /// Initialize the language resource with the file in Localization folder
        /// </summary>
        public static void Init(LocalizationEnvironment environment, bool preloadAllLanguages)
        {
            // This is process-wide state. Every later call to the overloads without an
            // environment, and the search in GetLocalizationKeyByValue, reads it. Calling Init
            // again switches it for all callers, but managers and strings already cached under the
            // previous environment stay in the caches.
            DefaultEnvironment = environment;

            // Preloading builds the manager for every accepted language up front. A language whose
            // common file is missing therefore fails during Init.
            if (preloadAllLanguages)
            {
                // Each call fills both caches for the environment and language pair, so later
                // lookups for these languages read no resources. The loop stops at the first
                // language that throws, and the languages after it stay unloaded.
                foreach (string language in AcceptedLanguages)
                    GetLocalizationManager(environment, language);
            }
        }

        #region LocalizationStrings

        /// <summary>
        /// Builds the dictionary for one pair by reading up to two embedded files into the same
        /// map, common file first. Resource names are matched only by their ending and without
        /// regard to case, so any folder prefix in the manifest name is accepted. When several
        /// resources end with the same suffix, the first in the order returned by
        /// GetManifestResourceNames is used and the rest are ignored.
        /// </summary>
        private static IReadOnlyDictionary<string, string> LoadLocalizationStringsFromResources(LocalizationEnvironment environment, string language)
        {
            var strings = new Dictionary<string, string>();

            var resources = AssemblyWithResources.GetManifestResourceNames();
            // Example: language "fr" gives ".fr.txt". GetLocalizationManager lowercases the
            // language before it reaches here, and the match ignores case anyway, so a resource
            // named "Strings.FR.txt" is found too.
            var commonLocalizationFileSuffix = $".{language}.txt";
            // The common language file is required. First throws when no embedded resource ends
            // with ".{language}.txt", so an unsupported language fails here.
            var commonLocalizationFile = resources.First(r => r.EndsWith(commonLocalizationFileSuffix, StringComparison.OrdinalIgnoreCase));
            // Parsing writes into strings in place. Within one file, a key written twice keeps the
            // value from its later line.
            LoadLocalizationStringsFromResource(commonLocalizationFile, strings);

            // The enum name is lowercased into the suffix. Example: environment Service with
            // language "fr" looks for a resource ending in ".fr.service.txt". A new enum member
            // therefore needs resources named after its lowercased name.
            var optionalEnvironmentLocalizationFileSuffix = $".{language}.{environment.ToString().ToLowerInvariant()}.txt";
            // The environment file is optional. When it is missing, FirstOrDefault gives null,
            // which LoadLocalizationStringsFromResource ignores.
            var optionalEnvironmentLocalizationFile = resources.FirstOrDefault(r => r.EndsWith(optionalEnvironmentLocalizationFileSuffix, StringComparison.OrdinalIgnoreCase));
            // This file is loaded after the common one, so its keys override the common values.
            LoadLocalizationStringsFromResource(optionalEnvironmentLocalizationFile, strings);

            // Nothing writes to this map once it is returned. It is stored in
            // CachedLocalizationStrings and shared by every manager of the pair.
            return strings;
        }

        /// <summary>
        /// Reads the single resource ending in ".backend.txt" into a new map. First throws when no
        /// such resource is embedded. The failure shows on the first request for the backend
        /// manager, because the Lazy field builds it then, and a Lazy created with a factory keeps
        /// that exception and throws it again on later reads.
        /// </summary>
        private static IReadOnlyDictionary<string, string> LoadBackendLocalizationStrings()
        {
            var strings = new Dictionary<string, string>();

            var resources = AssemblyWithResources.GetManifestResourceNames();

            var backendLocalizationFileSuffix = ".backend.txt";
            var backendLocalizationFile = resources.First(r => r.EndsWith(backendLocalizationFileSuffix, StringComparison.OrdinalIgnoreCase));
            LoadLocalizationStringsFromResource(backendLocalizationFile, strings);

            return strings;
        }

        private static void LoadLocalizationStringsFromResource(string resourceName, Dictionary<string, string> localizationStrings)
        {
            if (resourceName == null)
                return;

            // The using declaration disposes the resource stream when this method returns, after
            // ParseLocalizationStream has read it to the end.
            using var stream = AssemblyWithResources.GetManifestResourceStream(resourceName);
            ParseLocalizationStream(stream, localizationStrings);
        }

        /// <summary>
        /// Reads the stream line by line and writes each key/value pair into the given map,
        /// replacing any value already stored for that key. This replacement is what lets the
        /// environment file override the common file. A null stream, which
        /// GetManifestResourceStream returns for a name it cannot find, adds nothing.
        /// </summary>
        private static void ParseLocalizationStream(Stream stream, Dictionary<string, string> localizationStrings)
        {
            if (stream == null)
                return;

            // The reader detects the encoding from a byte-order mark and reads UTF-8 when there is
            // none, so the text files should be saved as UTF-8 or carry a mark for another
            // encoding.
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    // EndOfStream was checked just before, so ReadLine returns a line here and not
                    // null.
                    var line = reader.ReadLine().Trim().Trim(';');
                    // Lines starting with "--" are comments. Lines without '=' are skipped by the
                    // length check below.
                    if (line.StartsWith("--", StringComparison.OrdinalIgnoreCase))
                        continue;

                    // The line is split on the first '=' only, so the value may contain further
                    // '=' characters.
                    var lineData = line.Split(new[] { '=' }, 2);
                    // A blank line, or any line with no '=', splits into a single part and is
                    // dropped here. Example: a line that only reads "title" adds no entry.
                    if (lineData.Length == 2)
                    {
                        // Spaces around the key are removed, so "welcome = ..." and "welcome=..."
                        // store the same key. Keys are compared with the dictionary's default
                        // ordinal, case-sensitive comparer.
                        var key = lineData[0].Trim();
                        // Text after "--" in the value is treated as a trailing comment. A value
                        // that itself contains "--" is therefore cut off at that point.
                        var commentLine = lineData[1].Split(new[] { "--" }, StringSplitOptions.RemoveEmptyEntries);

                        // commentLine[0] holds the value text before its first "--" marker. Spaces
                        // are trimmed before the quotes are removed, so spaces inside the quotes
                        // are kept in the stored text.
                        var value = commentLine[0].Trim();
                        // Drops the surrounding quotes. Example: the line `welcome = "Hello {0}";`
                        // loses its trailing ';', splits into key "welcome" and value "\"Hello
                        // {0}\"", and stores Hello {0}.
                        var trimmedText = value.Substring(1, value.Length - 2);

                        // Assigning through the indexer lets a later line or a later file replace
                        // an earlier value for the same key without throwing, which Add would do.
                        localizationStrings[key] = trimmedText;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The cache key is the environment and the language exactly as passed.
        /// GetLocalizationManager lowercases the language before calling here, so each language has
        /// one entry per environment on that path.
        /// </summary>
        private static IReadOnlyDictionary<string, string> GetLocalizationStrings(LocalizationEnvironment environment, string language)
        {
            // GetOrAdd may run the loader more than once when called at the same time for the same
            // pair. Only one result is kept.
            return CachedLocalizationStrings.GetOrAdd((environment, language), key => LoadLocalizationStringsFromResources(environment, language));
        }

        /// <summary>
        /// Return the localization from the language in parameter
        /// May throw ArgumentException if language is not supported
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static LocalizationManager GetLocalizationManager(LocalizationEnvironment environment, string language)
        {
            // Lowercasing makes "FR" and "fr" share one cache entry. The language must not be
            // null.
            language = language.ToLowerInvariant();
            // The factory runs only when the pair is missing. The manager stored first is the one
            // every caller receives afterwards, even when two threads each built one at the same
            // moment. All managers in this cache have no overrides and share the cached strings.
            return CachedDefaultManagers.GetOrAdd(
                (environment, language),
                key => new LocalizationManager(language, GetLocalizationStrings(environment, language), null, null, null));
        }
        /// <summary>
        /// Return the localization with all custom field names from the localization context.
        /// </summary>
        public static LocalizationManager GetLocalizationManager(LocalizationEnvironment environment, LocContext locContext)
        {
            // The context's UserLanguage picks the cached per-language manager. Its strings and
            // default context are reused by reference, and the manager returned below shares the
            // same dictionary because it passes no override strings.
            LocalizationManager locManager = GetLocalizationManager(environment, locContext?.UserLanguage);

            // The cached manager's context is passed as the default, so any null entry in
            // locContext falls back to the language defaults. A new manager is built on every
            // call; only the per-language one is cached.
            return new LocalizationManager(locManager.Language, locManager.LocalizationStrings, null, locManager.LocContext, locContext);
        }

        /// <summary>
        /// Return the localization of the backend
        /// </summary>
        /// <returns></returns>
        public static LocalizationManager GetBackendLocalizationManager() =>
            CachedBackendLocalizationManager.Value;


        /// <summary>
        /// Return the localization from the language in parameter
        /// </summary>
        public static LocalizationManager GetLocalizationManager(string language) =>
            GetLocalizationManager(DefaultEnvironment, string.IsNullOrEmpty(language) ? AcceptedLanguages.First() : language);

        /// <summary>
        /// Return the localization with all custom field names from the localization context.
        /// </summary>
        public static LocalizationManager GetLocalizationManager(LocContext locContext) => GetLocalizationManager(DefaultEnvironment, locContext);
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this wrapper straight into the instance
        /// method. Each call builds a fresh context manager before looking up the key, so the text,
        /// the args and the field names all come from that one manager.
        /// </summary>
        [DebuggerStepThrough]
        public static string GetLocalizedString(LocContext locContext, string key, params object[] args) =>
           GetLocalizationManager(locContext).GetLocalizedString(key, args);

        /// <summary>
        /// A null or empty language falls back to the first accepted language through
        /// GetLocalizationManager(string), which also uses DefaultEnvironment. The manager comes
        /// from the per-language cache, so no custom field names apply.
        /// </summary>
        [DebuggerStepThrough]
        public static string GetLocalizedString(string language, string key, params object[] args) =>
          GetLocalizationManager(language).GetLocalizedString(key, args);

        /// <summary>
        /// Args are formatted in before ParseLocalizedString runs, so text coming from args is also
        /// searched for field keys. Formatting uses the invariant culture, so numbers and dates
        /// passed as args do not follow the user's regional settings. A key that is missing skips
        /// formatting entirely, so a missing key never throws because of the args.
        /// </summary>
        public string GetLocalizedString(string key, params object[] args)
        {
            // A null or empty key is returned unchanged.
            if (string.IsNullOrEmpty(key))
                return key;

            // When the key is missing, the key itself is returned, with newlines converted but
            // without formatting args.
            if (LocalizationStrings.TryGetValue(key, out var localizedString))
                return ParseLocalizedString(string.Format(CultureInfo.InvariantCulture, ConvertNewLine(localizedString), args));
            else
                return ConvertNewLine(key);
        }

        /// <summary>
        /// Return a clone of this current LocalizationManager with updated company's custom strings from this company settings
        /// </summary>
        public LocalizationManager CloneWithCustomStringsFromSettings(Dictionary<string, string> companySettings)
        {
            // Without settings, the same instance is returned and not a copy.
            if (companySettings == null)
                return this;

            // Example: with Language "fr" and the settings {"Localize.fr.menu.title": "Accueil",
            // "Localize.en.menu.title": "Home"}, only menu.title = "Accueil" is layered on.
            // Settings for other languages leave this manager unchanged.
            var companySettingsStrings = ExtractLocalizationStringsFromCompanySettings(companySettings);
            // The current strings act as the defaults, so company strings stack on top of any
            // earlier overrides. The context is kept as it is.
            return new LocalizationManager(Language, LocalizationStrings, companySettingsStrings, LocContext, null);
        }
        /// <summary>
        /// Return a dictionary of localization key/values from company's settings
        /// </summary>
        public Dictionary<string, string> ExtractLocalizationStringsFromCompanySettings(Dictionary<string, string> companySettings)
        {
            // Only settings for this manager's language are used. The prefix is stripped from the
            // key: "Localize.fr.menu.title" gives "menu.title".
            var prefix = LocalizedKeyPrefix + Language + ".";
            // StartsWith with only a string argument compares with the current culture and is
            // case-sensitive, so a setting written as "localize.fr.menu" is not picked up. A
            // setting named exactly after the prefix gives an empty key. ToDictionary cannot meet
            // a duplicate here, because the settings keys are distinct and removing the same
            // prefix from each keeps them distinct. A null companySettings throws at this call,
            // which is why CloneWithCustomStringsFromSettings checks for null first.
            var companyStrings = companySettings.Where(setting => setting.Key.StartsWith(prefix)).
                ToDictionary(
                setting => setting.Key.Substring(prefix.Length),
                setting => setting.Value);

            return companyStrings;
        }

        /// <summary>
        /// Convert a dictionary of setting by their localization key in a
        /// dictionary of properties in the format of the translation file
        /// </summary>
        /// <param Name="configurationSettings"></param>
        public Dictionary<string, object> ConvertToLocalizationFileDict(Dictionary<string, string> configurationSettings)
        {
            // Starts empty, and each setting becomes a small nested dictionary that is merged in.
            // How two settings that share a path prefix are combined depends on
            // DictionaryExtensions.MergeJsonObjectsDict.
            Dictionary<string, object> translationFileJson = new Dictionary<string, object>();

            foreach (var settings in configurationSettings)
            {
                // A dotted key becomes a nested path. "menu.title" = "x" gives { menu: { title:
                // "x" } }, which is then merged into the result.
                var keys = settings.Key.Split('.');

                var value = settings.Value;

                var jsonObjectDict = CreateJsonObjectDict(keys, value);

                // The merge result is assigned back. The returned dictionary is therefore whatever
                // the last merge produced, and it may not be the instance created above.
                translationFileJson = DictionaryExtensions.MergeJsonObjectsDict(translationFileJson, jsonObjectDict);
            }

            return translationFileJson;
        }

        /// <summary>
        /// Recursively add dictionaries with keys representing 
        /// each key parts an the last key being the value
        /// </summary>
        /// <param Name="keys"></param>
        /// <param Name="value"></param>
        /// <returns>returns a dictionary with keys being each key parts and the value being 
        /// either the updated value or another dictionary with keys being the next key part of the key</returns>
        private Dictionary<string, object> CreateJsonObjectDict(string[] keys, string value)
        {
            // Each call creates one single-entry dictionary. Example: keys ["a", "b", "c"] with
            // value "x" recurse twice and give {a: {b: {c: "x"}}}. The value is always the string,
            // never a nested object.
            Dictionary<string, object> result = new Dictionary<string, object>();

            // This is the recursion's base case: the last key part holds the value. Each level
            // removes the first part.
            if (keys.Length == 1)
            {
                // An empty key part is still added as an empty-string key. Example: "menu..title"
                // splits into "menu", "" and "title", giving {menu: {"": {title: value}}}.
                result.Add(keys[0], value);
            }
            else
            {
                // The recursion depth equals the number of key parts. Each level passes on a new
                // array without its first part, so the input array is never changed.
                Dictionary<string, object> childValue = CreateJsonObjectDict(keys.Skip(1).ToArray(), value);
                result.Add(keys[0],childValue);
            }

            return result;
        }

        /// <summary>
        /// Replace within the destination dictionary all the values that are existing in source dictionary
        /// </summary>
        /// <param Name="destination"></param>
        /// <param Name="source"></param>
        public void UpdateLocalizationFileDictionary(Dictionary<string, object> destination, Dictionary<string, object> source)
        {
            // Works in place on destination and returns nothing. Source is only read. Example:
            // destination {menu: {title: "A", help: "B"}} with source {menu: {title: "C"}, extra:
            // "D"} becomes {menu: {title: "C", help: "B"}}, and "extra" is dropped.
            foreach (var keyValuepair in source)
            {
                // Only keys that already exist in destination are replaced. New keys from source
                // are ignored. When both sides are dictionaries they are merged one level deeper
                // instead of being replaced.
                if (destination.ContainsKey(keyValuepair.Key))
                {
                    // Both sides must be exactly Dictionary<string, object> for the deeper merge.
                    // A JObject or any other dictionary type on either side is replaced as a whole
                    // by the source value.
                    if (keyValuepair.Value is Dictionary<string, object> && destination[keyValuepair.Key] is Dictionary<string, object>)
                    {
                        UpdateLocalizationFileDictionary((Dictionary<string, object>)destination[keyValuepair.Key], (Dictionary<string, object>)keyValuepair.Value);
                    }
                    else
                    {
                        // The source value is stored as it is, so when the types differ, such as a
                        // string replacing a dictionary, the whole destination subtree is lost.
                        destination[keyValuepair.Key] = keyValuepair.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Get a localization key from the value of the string, return null if the string does not exist
        /// </summary>
        /// <param Name="keyValue"></param>
        /// <returns></returns>
        public static string GetLocalizationKeyByValue(string keyValue)
        {
            // Blank input returns null before anything is searched. Inside the query,
            // FirstOrDefault over key/value pairs gives a default pair with a null Key when
            // nothing matches, which is why the query then filters out empty keys. The order in
            // which languages are searched follows the ConcurrentDictionary's enumeration, which
            // is not guaranteed, so a value shared by two languages may return either one's key.
            if (string.IsNullOrWhiteSpace(keyValue))
                return null;

            // Searches only languages already cached for DefaultEnvironment. Values are compared
            // case-insensitively, and the key of the first match found is returned. Languages not
            // yet loaded are never searched.
            return (from p in CachedLocalizationStrings
                    where p.Key.Item1 == DefaultEnvironment

                    let matchingPair = (from pair in p.Value
                                        where pair.Value.Equals(keyValue, StringComparison.OrdinalIgnoreCase)
                                        select pair).FirstOrDefault()
                    where !string.IsNullOrEmpty(matchingPair.Key)
                    select matchingPair.Key).FirstOrDefault();
        }

        /// <summary>
        /// The field families are handled in a fixed order: report, mission order, proof, project,
        /// employee, then manager. Each key that is replaced adds one value to locValues and leaves
        /// a numbered format item in its place, so the indexes follow this order and not the order
        /// of the keys in the text. Example: a sentence with a project key followed by a report key
        /// becomes "{1} ... {0}", with the report value at index 0.
        /// </summary>
        public string ParseLocalizedString(string sentence)
        {
            //build a list of string const for localization of fieldnames
            List<string> locValues = new List<string>();


            ///Transform keyword "{Report}" into the true report field name using localization
            ///Then we add to the list that we'will use later to localize.
            foreach (var key in ReportKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.ReportFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.Report),
                LocContext.ReportFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.Report));

            ///Do the same for mission order
            foreach (var key in MissionOrderKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.MissionOrderFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.MissionOrder),
                LocContext.MissionOrderFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.MissionOrder));

            ///We do the same for the others
            foreach (var key in ProofKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.ProofFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.Proof),
                LocContext.ProofFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.Proof));

            // The Where filter runs lazily and reads the captured sentence variable, which the
            // loop body reassigns. Each key is therefore tested against the sentence as already
            // rewritten by the keys before it, not against the original text.
            foreach (var key in ProjectKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.ProjectFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.Project),
                LocContext.ProjectFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.Project));

            // The ?? fallbacks compute the same defaults the constructor uses. They matter only
            // when the context still holds a null, such as a missing default-name key in the
            // strings file, in which case GetDefaultFieldName gives null again.
            foreach (var key in EmployeeKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.EmployeeFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.Employee),
                LocContext.EmployeeFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.Employee));

            // Manager keys are handled last, so their format items get the highest indexes in the
            // sentence.
            foreach (var key in ManagerKeysList.Where(key => sentence.Contains(key)))
                sentence = AddLocalizedValueOfFieldName(locValues, sentence, key,
                LocContext.ManagerFieldName ?? GetDefaultFieldName(LocalizationStrings, CustomFieldName.Manager),
                LocContext.ManagerFieldIsMasculine ?? this.IsFieldNameMasculineByDefault(Language, CustomFieldName.Manager));

            // The final format only runs when at least one field key was replaced. A sentence with
            // no keys is returned exactly as it came in.
            if (locValues.Any())
                sentence = string.Format(CultureInfo.InvariantCulture, sentence, locValues.ToArray());

            return sentence;
        }

        /// <summary>
        /// Gets the default field name ("Projet", "Employé", "Millage", etc) from resource file
        /// </summary>
        /// <param name="fieldName">the field name to get</param>
        private static string GetDefaultFieldName(IReadOnlyDictionary<string, string> localizationStrings, CustomFieldName fieldName)
        {
            return localizationStrings.TryGetValue($"invoice.form.default{fieldName}Name", out var name) ? name : null;
        }

        /// <summary>
        /// For french and english, default field names are feminine. In others language, they are masculine.
        /// </summary>
        private bool IsFieldNameMasculineByDefault(string language, CustomFieldName fieldName)
        {
            // Gender defaults are matched on lowercase two-letter codes. Any language not listed
            // falls into the "_" branch.
            return fieldName switch
            {
                CustomFieldName.Report => language switch
                {
                    "fr" or "en" or "it" or "de" => false,// French, Italian, German and English reports names are feminine by default
                    _ => true,// Other reports names are masculine by default
                },
                CustomFieldName.MissionOrder => language switch
                {
                    "es" or "de" => false,// Spanish and German mission orders names are feminine by default
                    _ => true, // other mission orders names are masculine by default
                },
                CustomFieldName.Proof => language switch
                {
                    "es" or "de" => false,// Spanish and German proofs names are feminine by default
                    _ => true, // other proofs names are masculine by default
                },
                CustomFieldName.Project => language switch
                {
                    "fr" or "en" => false,// French and English projects names are feminine by default
                    _ => true,// Other projects names are masculine by default
                },
                CustomFieldName.Employee => language switch
                {
                    _ => true,// Employees names are masculine by default
                },
                CustomFieldName.Manager => language switch
                {
                    _ => true, // Manager names are masculine by default
                },
                _ => language switch
                {
                    "fr" or "en" => false, // French and English names are feminine by default
                    _ => true, // Other names are masculine by default
                },
            };
        }

        /// <summary>
        /// Gender placeholders are resolved first. The field value is then added to locValues
        /// following singular, plural or article rules. German case, passive and pronoun handling
        /// comes last, before the key is turned into a format item.
        /// </summary>
        private string AddLocalizedValueOfFieldName(List<string> locValues, string sentence, string key, string fieldName, bool isMasculineField)
        {
            // Gender placeholders are resolved across the whole sentence before the key is
            // touched, so placeholders anywhere in the sentence follow this field's gender. When a
            // sentence holds keys from several families, the first family handled consumes these
            // placeholders, and later families find none left, apart from the German personal
            // pronoun.
            sentence = MakeFeminineIfNeeded(sentence, isMasculineField);
            // Bare singular keys add only the name, without any article.
            if (key == FieldNameKeys.Report || key == FieldNameKeys.Project || key == FieldNameKeys.Employee || key == FieldNameKeys.Manager || key == FieldNameKeys.Proof)
            {
                // German singular fields get a fixed grammatical gender per key: project neutral,
                // report feminine, others masculine. The value is capitalized because it is a
                // noun.
                if (IsLanguageGerman())
                {
                    if (key == FieldNameKeys.Project)
                        sentence = SetGermanDeclensionIfNeeded(sentence, LocalizedKeyGenderEnum.Neutral);
                    else if (key == FieldNameKeys.Report)
                        sentence = SetGermanDeclensionIfNeeded(sentence, LocalizedKeyGenderEnum.Feminin);
                    else
                        sentence = SetGermanDeclensionIfNeeded(sentence, LocalizedKeyGenderEnum.Masculin);

                    // German nouns are capitalized wherever they appear, so this path ignores the
                    // key's position. The non-German branch below capitalizes only when the key
                    // opens the sentence, and lowercases the first letter otherwise.
                    locValues.Add(MakeGermanWordUpper(fieldName));
                }else
                    locValues.Add(MakeUpperIfAtTheBeginning(sentence, key, fieldName));
            }
            else if (key == FieldNameKeys.Reports || key == FieldNameKeys.Projects || key == FieldNameKeys.Employees || key == FieldNameKeys.Managers || key == FieldNameKeys.MissionOrders || key == FieldNameKeys.Proofs)
            {
                // Plural German keys set the plural declension for the whole sentence. The noun
                // itself is then pluralized with a fixed gender for each key.
                if (IsLanguageGerman())
                {
                    sentence = SetGermanDeclensionIfNeeded(sentence, LocalizedKeyGenderEnum.Plural);
                    // Report plurals follow the feminine rules. Example: "Reise" ends in e and
                    // gives "Reisen".
                    if (key == FieldNameKeys.Reports)
                    {
                        locValues.Add(MakeGermanWordPlural(key, MakeGermanWordUpper(fieldName), LocalizedKeyGenderEnum.Feminin));
                    }
                    else if (key == FieldNameKeys.Employees || key == FieldNameKeys.Managers || key == FieldNameKeys.Proofs)
                    {
                        // Employee, manager and proof plurals follow the masculine rules. Example:
                        // "Mitarbeiter" ends in "er", one of the endings that stay unchanged, so
                        // only its first letter is capitalized.
                        locValues.Add(MakeGermanWordPlural(key, MakeGermanWordUpper(fieldName), LocalizedKeyGenderEnum.Masculin));
                    }
                    else if (key == FieldNameKeys.Projects)// Project is Neutral
                    {
                        // Project plurals follow the neutral rules, which share their branch with
                        // the masculine rules in MakeGermanWordPlural.
                        locValues.Add(MakeGermanWordPlural(key, MakeGermanWordUpper(fieldName), LocalizedKeyGenderEnum.Neutral));
                    }
                    else if (key == FieldNameKeys.MissionOrders)// MissionOrder is Masculine
                    {
                        locValues.Add(MakeGermanWordPlural(key, MakeGermanWordUpper(fieldName), LocalizedKeyGenderEnum.Masculin));
                    }
                }
                else if (IsLanguagePolski())
                {
                    // Polish capitalizes before pluralizing, so the ending is added to the
                    // capitalized form. Example: "raport" at the start of the sentence becomes
                    // "Raport" and then "Raporty".
                    var upperIfNeeded = MakeUpperIfAtTheBeginning(sentence, key, fieldName);
                    locValues.Add(MakePLWordPlural(upperIfNeeded));
                }else if (IsLanguageItalian())
                {
                    // Italian plurals take their gender from the name's last letter, not from the
                    // LocContext flag. Example: "rapporto" gives "rapporti". The Italian plurals
                    // are not passed through MakeUpperIfAtTheBeginning, so they keep the case they
                    // came with even at the start of a sentence.
                    if (key == FieldNameKeys.Reports || key == FieldNameKeys.Employees)
                    {
                        locValues.Add(MakeItalianWordPlural(key, fieldName, GetItalianKeyGender(fieldName)));
                    }
                    else if(key == FieldNameKeys.Projects)
                    {
                        locValues.Add(MakeItalianWordPlural(key, fieldName, GetItalianKeyGender(fieldName)));
                    }
                    else if (key == FieldNameKeys.Managers)
                    {
                        // The managers key adds the name unchanged: no plural ending and no change
                        // of capital.
                        locValues.Add(fieldName);
                    }
                    else
                    {
                        // Mission orders and proofs use the same guessed-gender Italian plural as
                        // the branches above.
                        locValues.Add(MakeItalianWordPlural(key, fieldName, GetItalianKeyGender(fieldName)));
                    }
                }
                else
                {
                    // The generic plural is built first and then capitalized when the key opens
                    // the sentence. Example: English "expense report" gives "expense reports", or
                    // "Expense reports" at the start.
                    locValues.Add(MakeUpperIfAtTheBeginning(sentence, key, MakeWordPlural(fieldName, key)));
                }
            }
            else
            {
                // All other keys, such as forms with an article, a demonstrative or a possessive,
                // are built by the per-language helpers from the key, the sentence and the field's
                // gender.
                locValues.Add(GetFieldNameWithPronoun(sentence, key, fieldName, isMasculineField));
            }

            // German runs up to three more passes over the sentence after the value is added. They
            // rewrite the sentence text only and leave locValues alone.
            if (IsLanguageGerman())
            {
                // German keys may carry a grammar-case suffix. The suffix is stripped here, after
                // the case has been read, so that the Replace of the bare key further down still
                // finds the key.
                foreach (var item in GermanCaseIndicator)
                    if (sentence.Contains(key + item))
                        sentence = sentence.Replace(key+ item, key + string.Empty);

                // The passive placeholder takes an article that follows the gender of the key
                // being replaced. Plural keys are checked first, so a plural key never gets a
                // singular article.
                if (sentence.Contains("{" + PassivConst + "}"))
                {
                    if (PluralKeysList.Contains(key))
                        sentence = AddArticleForPassiv(sentence, LocalizedKeyGenderEnum.Plural);
                    else if (ProjectKeysList.Contains(key))
                        sentence = AddArticleForPassiv(sentence, LocalizedKeyGenderEnum.Neutral);
                    else if (ReportKeysList.Contains(key))
                        sentence = AddArticleForPassiv(sentence, LocalizedKeyGenderEnum.Feminin);
                    else if (EmployeeKeysList.Contains(key) || ManagerKeysList.Contains(key))
                        sentence = AddArticleForPassiv(sentence, LocalizedKeyGenderEnum.Masculin);
                }

                // This is the German personal-pronoun pass. It is left until after the field value
                // has been added because MakeFeminineIfNeeded keeps this placeholder for German
                // only.
                if (sentence.Contains(PersonalPronounConst))
                    sentence = GetSentenceWithPersonalPronounForDE(sentence, LocalizedKeyGenderDE.GetValueByKey<string, LocalizedKeyGenderEnum>(key));
            }

            // The key is replaced by a format item that points at the value just appended. The
            // first key handled in a sentence becomes "{0}", the second "{1}", and so on.
            // ParseLocalizedString fills these in with a single string.Format at the end.
            sentence = ConvertNewLine(sentence.Replace(key, "{" + (locValues.Count - 1) + "}"));
            // The returned sentence holds format items for every key handled so far, plus any keys
            // not yet reached. The caller passes it on to the next key or to the final
            // string.Format.
            return sentence;
        }

        /// <summary>
        /// Resolves the German personal pronoun and the all placeholder for the gender given.
        /// AddLocalizedValueOfFieldName calls it for the bare singular and plural keys before their
        /// value is added.
        /// </summary>
        public string SetGermanDeclensionIfNeeded(string value, LocalizedKeyGenderEnum filedGender)
        {
            if (value.Contains(PersonalPronounConst))
            {
                value = GetSentenceWithPersonalPronounForDE(value, filedGender);
            }

            // Feminine and plural take "Alle", masculine takes "Aller", and neutral, or any other
            // gender value, takes "Alles". The capital is kept only when the placeholder opens the
            // sentence, otherwise the word is lowercased, for example "alle".
            if (value.Contains(AllConst))
            {
                if (filedGender == LocalizedKeyGenderEnum.Feminin || filedGender == LocalizedKeyGenderEnum.Plural)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Alle"));
                }
                else if (filedGender == LocalizedKeyGenderEnum.Masculin)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Aller"));
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Alles"));
                }
            }

            return value;
        }

        public GrammarCaseEnum GetGermanGrammarCaseFromKey(string value)
        {
            // The input is normally the key plus its suffix as cut out by
            // GetValueWithGrammarCaseFromSentence. A null there means the key carries no suffix
            // and gives the nominative.
            if (value != null && value.Length >= 3)
            {
                // The last three characters hold the case marker, for example "{a}" for the
                // accusative. A missing, short or unknown marker falls back to the nominative.
                var grammarCaseShortcut = value.Substring(value.Length-3);

                if (grammarCaseShortcut == "{d}")
                    return GrammarCaseEnum.Dativ;

                if (grammarCaseShortcut == "{n}")
                    return GrammarCaseEnum.Nominativ;

                if (grammarCaseShortcut == "{g}")
                    return GrammarCaseEnum.Genitiv;

                if (grammarCaseShortcut == "{a}")
                    return GrammarCaseEnum.Accusativ;
            }

            return GrammarCaseEnum.Nominativ;//Default
        }

        /// <summary>
        /// Example: for the value KEY and the sentence "Sie haben KEY{d} gelöscht", the result is
        /// "KEY{d}", which GetGermanGrammarCaseFromKey reads as the dative. Only the first
        /// occurrence is read, and the caller later replaces every occurrence of the key, so all
        /// occurrences take the first one's case. Both the search and the index use ordinal
        /// comparison.
        /// </summary>
        public string GetValueWithGrammarCaseFromSentence(string value, string sentence)
        {
            // Returns the first occurrence of the key together with the three characters right
            // after it, such as a "{d}" case suffix. It returns null when the key is not directly
            // followed by "{".
            if(sentence.Contains(value + "{", StringComparison.Ordinal))
            {
                if (sentence.Length >= value.Length + 3)
                    return sentence.Substring(sentence.IndexOf(value, StringComparison.Ordinal), value.Length + 3);
            }
            return null;
        }

        public string AddArticleForPassiv(string sentence, LocalizedKeyGenderEnum fieldGender)
        {
            if (sentence == null)
                return null;

            // The article is inserted only into a clause that follows ", " and does not already
            // start with die, der or das after a comma. In every other case the placeholder is
            // removed.
            if (sentence.Contains(", ") && !sentence.Contains(", die") && !sentence.Contains(", der") && !sentence.Contains(", das"))
            {
                // Example: with a feminine field, a sentence holding ", " and the passive
                // placeholder, but no ", die", ", der" or ", das", gets "die" in place of the
                // placeholder.
                if (fieldGender == LocalizedKeyGenderEnum.Feminin)
                    return sentence.Replace($"{{{PassivConst}}}", "die");
                else if (fieldGender == LocalizedKeyGenderEnum.Masculin)
                    return sentence.Replace($"{{{PassivConst}}}", "der");
                else if (fieldGender == LocalizedKeyGenderEnum.Neutral)
                    return sentence.Replace($"{{{PassivConst}}}", "das");
                else if (fieldGender == LocalizedKeyGenderEnum.Plural)
                    return sentence.Replace($"{{{PassivConst}}}", "die");
            }
            else
            {
                return sentence.Replace($"{{{PassivConst}}}", string.Empty);
            }

            // Reached only when the gender is none of the four handled values, such as Foreign.
            // The placeholder is then removed.
            return sentence.Replace($"{{{PassivConst}}}", string.Empty);
        }

        /// <summary>
        /// Nominative, and any case not listed here, returns the word unchanged. Each of the other
        /// three cases calls its own rule method with the same word and gender.
        /// </summary>
        public string GetGermanGrammarCaseEnding(string value, GrammarCaseEnum grammarCase, LocalizedKeyGenderEnum keyGender)
        {
            switch (grammarCase)
            {
                case GrammarCaseEnum.Genitiv:
                    return ApplyGenitivToKey(value, keyGender);
                case GrammarCaseEnum.Accusativ:
                    return ApplyAccusativToKey(value, keyGender);
                case GrammarCaseEnum.Dativ:
                    return ApplyDativToKey(value, keyGender);
            }

            return value;
        }

        public string ApplyGenitivToKey(string value, LocalizedKeyGenderEnum keyGender)
        {
            if(keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
            {
                // This exact word (any case) drops its last letter and takes "n": "angestellter"
                // gives "angestelltern".
                if (value.Equals("angestellter", StringComparison.OrdinalIgnoreCase))
                    return value.Remove(value.Length-1, 1) + "n";
                // Blanket exemptions and exceptions
                if (value.EndsWith("er") || value.EndsWith("auto") || value.EndsWith("t"))
                    return value + "s";
                // Example: the masculine "Prozess" ends in s and gives "Prozesses".
                if (value.EndsWith("s") || value.EndsWith("z") || value.EndsWith("zt"))
                    return value + "es";

                return value + "n";// Weak masculine forms     der Name → des Namens 
            }
            else if (keyGender == LocalizedKeyGenderEnum.Feminin)
            {
                // Feminine genitive only changes words ending in s or e. All other feminine words
                // are returned as they are.
                if (value.EndsWith("s"))
                    return value + "n";
                if (value.EndsWith("e"))
                    return value + "r";
            }

            // Plural and foreign genders skip both branches and are returned unchanged, as are
            // feminine words ending in neither s nor e.
            return value;
        }
        /// <summary>
        /// Masculine and neutral words add "n" unless they end in er, auto, s, z or t. A word
        /// ending in e adds "n" in every case. Example: "Kunde" gives "Kunden", while "Bericht"
        /// ends in t and is returned unchanged.
        /// </summary>
        public string ApplyDativToKey(string value, LocalizedKeyGenderEnum keyGender)
        {
            if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
            {
                if (value.Equals("angestellter", StringComparison.OrdinalIgnoreCase))
                    return value.Remove(value.Length - 1, 1) + "n";
                // Blanket exemptions and exceptions
                if (!(value.EndsWith("er") || value.EndsWith("auto") || value.EndsWith("s") || value.EndsWith("z") || value.EndsWith("t")) || value.EndsWith("e"))
                    return value + "n";
                // Only words ending in er, auto, s, z or t reach this line. Among them, those
                // ending in "ent" take "en": "Student" gives "Studenten".
                if (value.EndsWith("ent"))
                    return value + "en";

            }
            else if (keyGender == LocalizedKeyGenderEnum.Feminin)
            {
                // Feminine words change only when they end in e, which takes "n". Plural and
                // foreign genders are returned unchanged.
                if (value.EndsWith("e"))
                    return value + "n";
            }
    

            return value;
        }

        /// <summary>
        /// Example: "Student" ends in "ent" and gives "Studenten", and "Kunde" gives "Kunden".
        /// Other masculine or neutral words, and every feminine, plural or foreign word, are
        /// returned unchanged.
        /// </summary>
        public string ApplyAccusativToKey(string value, LocalizedKeyGenderEnum keyGender)
        {
            if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
            {
                if (value.Equals("angestellter", StringComparison.OrdinalIgnoreCase))
                    return value.Remove(value.Length - 1, 1) + "n";
                // Blanket exemptions and exceptions
                if (value.EndsWith("ent") || value.EndsWith("sch"))
                    return value + "en";
                if (value.EndsWith("e"))
                    return value + "n";
            }
            return value;
        }

        /// <summary>
        /// Picks one of three rules: the fixed "Ordre de mission" compound, Dutch reports, or the
        /// general rule with its French compound case. The key is used only in the Dutch check.
        /// Example: Dutch "rapport" for the reports key gives "rapporten".
        /// </summary>
        public string MakeWordPlural(string fieldName, string key = null)
        {
            // A blank name yields an empty string.
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                return string.Empty;
            }

            // This exact name pluralizes only its first word: "Ordre de mission" gives "Ordres de
            // mission".
            if (fieldName.Equals("Ordre de mission", StringComparison.OrdinalIgnoreCase))
            {
                // Trace: IndexOf(' ') is 5, so firstWord becomes "Ordre" plus "s", and theRest is
                // " de mission", giving "Ordres de mission". The match ignores case, so the
                // input's own capitals are kept.
                string firstWord = fieldName.Substring(0, fieldName.IndexOf(' '));
                firstWord += 's';
                string theRest = fieldName.Substring(fieldName.IndexOf(' ')); // ' ' included in theRest string
                fieldName = firstWord + theRest;
            }
            else if (IsLanguageDutch() && !string.IsNullOrWhiteSpace(key) && key.Equals(FieldNameKeys.Reports, StringComparison.OrdinalIgnoreCase))
            {
                fieldName += "en";
            }
            else
            {
                //In french, some sentences have "de" "d'" spaces between another sentence.
                if (IsLanguageFrench())
                {
                    // The French compound rule needs at least three words with "de" as the second.
                    // "Note de frais" qualifies, while a two-word name such as "Note frais" takes
                    // the default rule below.
                    var words = fieldName.Trim().Split(' ');
                    // Compound names of the form "X de Y" get an "s" on every word except "de"
                    // that does not already end in s. Example: "Note de frais" gives "Notes de
                    // frais".
                    if (words.Length > 2 && words[1].Equals("de", StringComparison.OrdinalIgnoreCase))
                    {
                        for (int i = 0; i < words.Length; i++)
                        {
                            // The s check ignores case, so a word ending in "S" is left as it is
                            // too.
                            var lastLetter = char.ToLowerInvariant(words[i][words[i].Length - 1]);
                            if (!words[i].Equals("de", StringComparison.OrdinalIgnoreCase) && lastLetter != 's')
                            {
                                words[i] += "s";
                            }
                        }
                        // The words are joined with single spaces and the default rule below is
                        // skipped.
                        return string.Join(" ", words);
                    }
                }

                // The default rule appends "s" unless the name already ends in s or S.
                if (!fieldName[fieldName.Length - 1].ToString(CultureInfo.InvariantCulture).Equals("s", StringComparison.OrdinalIgnoreCase))
                {
                    fieldName += "s";
                }
            }

            return fieldName;
        }

        /// <summary>
        /// Only the first character is upper-cased, using the invariant culture, and the rest is
        /// kept as it is. Blank input gives an empty string.
        /// </summary>
        private string MakeGermanWordUpper(string localizedString)
        {
            if(string.IsNullOrWhiteSpace(localizedString))
                return string.Empty;
                return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty);
        }

        /// <summary>
        /// Picks a plural from the word's ending and the gender, and always capitalizes the first
        /// letter. Names ending in el, er or en, or in chen or lein, keep their form, which is the
        /// common unchanged German plural. Blank key or name gives an empty string.
        /// </summary>
        public string MakeGermanWordPlural(string key, string localizedString, LocalizedKeyGenderEnum keyGender)
        {
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(localizedString))
                return string.Empty;

            var specialConditionFound = new[] { "el", "er", "en", "chen", "lein" };
            var endOfWord = string.Empty;
            var endOfWord4 = string.Empty;

            // Ending checks only run for words of four or more letters. Shorter words skip the
            // unchanged-plural rule below.
            if(localizedString.Length >= 4)
            {
                endOfWord = localizedString.Substring(localizedString.Length - 2);
                endOfWord4 = localizedString.Substring(localizedString.Length - 4);
            }
            
            //Is there a special condition?
            if (!string.IsNullOrEmpty(endOfWord) && specialConditionFound.Contains(endOfWord) 
                 || !string.IsNullOrEmpty(endOfWord4) && specialConditionFound.Contains(endOfWord4))
            {
                // Example: "Zettel" ends in "el" and comes back as "Zettel", whatever gender was
                // passed.
                return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty);
            }else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
            {
                if (localizedString.EndsWith("streiseantrag"))            
                    localizedString = StringHelpers.ReplaceLast(localizedString, "a", "ä");
                
                if (localizedString.EndsWith("atz") || localizedString.EndsWith("als"))
                    localizedString = localizedString.Replace(localizedString[localizedString.LastIndexOf('a')], 'ä');

                // Masculine and neutral endings: -e adds "n", -at/-ant/-ist/-ent/-n add "en", -nto
                // swaps the o for "en", and everything else adds "e". Example: "Projekt" gives
                // "Projekte".
                if (localizedString.EndsWith("e"))
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "n";
                else if (localizedString.EndsWith("at") || localizedString.EndsWith("ant") || localizedString.EndsWith("ist") || localizedString.EndsWith("ent") || localizedString.EndsWith("n"))
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "en";
                else if (localizedString.EndsWith("nto"))
                {
                    // Example: "Konto" loses its final o, becoming "Kont", and takes "en", giving
                    // "Konten".
                    localizedString = localizedString.Remove(localizedString.Length - 1);
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "en";
                }
                else
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "e";

            }else if(keyGender == LocalizedKeyGenderEnum.Feminin)
            {
                // Feminine endings: -a swaps to "en", -sis to "sen", -nis adds "se", -in adds
                // "nen", -e adds "n", and everything else adds "en". Example: "Abrechnung" gives
                // "Abrechnungen".
                if (localizedString.EndsWith("ag"))
                    localizedString = localizedString.Replace(localizedString[localizedString.LastIndexOf('a')], 'ä');

                if (localizedString.EndsWith("a"))
                {
                    localizedString = localizedString.Remove(localizedString.Length - 1);
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "en";
                }else if(localizedString.EndsWith("sis"))
                {
                    // Example: "Basis" loses "sis", becoming "Ba", and takes "sen", giving
                    // "Basen".
                    localizedString = localizedString.Remove(localizedString.Length - 3);
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "sen";
                }
                else if (localizedString.EndsWith("nis"))
                {
                    // Example: "Erlaubnis" gives "Erlaubnisse".
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "se";
                }
                else if (localizedString.EndsWith("in"))
                {
                    // Example: "Kundin" gives "Kundinnen".
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "nen";
                }else if(localizedString.Substring(localizedString.Length-1) == "e")
                {
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "n";

                } else
                {
                    return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) : string.Empty) + "en";
                }
            }
            else if(keyGender == LocalizedKeyGenderEnum.Foreign)
            {
                // Foreign words only add "s" after the capital. Example: "auto" gives "Autos".
                return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1) + "s" : null);
            }
            else
            {
                // Plural, or any gender not handled above, only capitalizes the word.
                return char.ToUpperInvariant(localizedString[0]) + (localizedString.Length > 0 ? localizedString.Substring(1): null);
            }
        }
        /// <summary>
        /// Capitalizes the name if the key opens the sentence, then swaps its last letter for "i".
        /// Example: "programma" gives "programmi". A blank result, or one of a single letter, is
        /// returned as it is.
        /// </summary>
        private string MakeItalianIrregularNounPlural(string sentence, string key, string fieldName)
        {
            var upperIfNeeded = MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            if (!string.IsNullOrWhiteSpace(upperIfNeeded) && upperIfNeeded.Length > 1)
                return upperIfNeeded.Remove(upperIfNeeded.Length - 1, 1) + "i";

            return upperIfNeeded;
        }
        /// <summary>
        /// Gender is guessed from the last letter: o is masculine, a is feminine, e is neutral, and
        /// anything else is masculine.
        /// </summary>
        private LocalizedKeyGenderEnum GetItalianKeyGender(string value)
        {
            // The checks are case-sensitive, so a name ending in an uppercase "A" counts as
            // masculine.
            if (value.EndsWith("o"))
            {
                return LocalizedKeyGenderEnum.Masculin;
            }else if (value.EndsWith("a"))
            {
                return LocalizedKeyGenderEnum.Feminin;
            }else if (value.EndsWith("e"))
            {
                return LocalizedKeyGenderEnum.Neutral;
            }
            return LocalizedKeyGenderEnum.Masculin;
        }

        private string MakeItalianWordPlural(string key, string localizedString, LocalizedKeyGenderEnum keyGender)
        {
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(localizedString))
                return string.Empty;
            string word = localizedString;
            string appendChar = string.Empty;
            // Only feminine, masculine and neutral set an ending. Any other gender leaves
            // appendChar empty, and the return below then drops the last letter without adding
            // one.
            switch (keyGender)
            {
                case LocalizedKeyGenderEnum.Feminin:
                    appendChar = "e";
                    break;
                case LocalizedKeyGenderEnum.Masculin:
                case LocalizedKeyGenderEnum.Neutral:
                    appendChar = "i";
                    break;
            }


            // Italian plural swaps the last letter. Feminine takes "e", masculine and neutral take
            // "i". Examples: "spesa" gives "spese", "progetto" gives "progetti", "dipendente"
            // gives "dipendenti".
            return word.Substring(0, word.Length-1) + appendChar;
        }

        /// <summary>
        /// Each language handler replaces the gender placeholders it knows with endings and words
        /// that match the field's gender. German makes no change here and relies on the later
        /// declension passes, and English and Dutch return the text as it is. The handler is chosen
        /// by the manager's Language, not by anything in the sentence.
        /// </summary>
        public string MakeFeminineIfNeeded(string value, bool isMasculineFieldType)
        {
            if (IsLanguageFrench())
            {
                value = MakeFeminineIfNeededFR(value, isMasculineFieldType);
            }
            else if (IsLanguageItalian())
            {
                value = MakeFeminineIfNeededIT(value, isMasculineFieldType);
            }
            else if (IsLanguagePolski())
            {
                value = MakeFeminineIfNeededPL(value, isMasculineFieldType);
            }
            else if (IsLanguagePortuguese())
            {
                value = MakeFeminineIfNeededPT(value, isMasculineFieldType);
            }
            else if (IsLanguageSpanish())
            {
                value = MakeFeminineIfNeededES(value, isMasculineFieldType);
            }
            else if (IsLanguageGerman())
            {
                //nothing for now
            }
            else if (IsLanguageDutch())
            {
                value = MakeFeminineIfNeededNL(value, isMasculineFieldType);
            }
            else
            {
                value = MakeFeminineIfNeededEN(value, isMasculineFieldType);
            }

            // Gender placeholders not consumed by the language handler are removed. In German the
            // personal pronoun is kept, because it is resolved later from the field's gender and
            // grammar case.
            foreach (var key in GenderKeys)
            {
                if(value.Contains(key) && (key != PersonalPronounConst || !IsLanguageGerman()))
                {
                    // Replace removes every occurrence, so a placeholder used several times in the
                    // sentence disappears everywhere at once.
                    value = value.Replace(key, string.Empty);
                }
            }

            return value;
        }

        /// <summary>
        /// French agreement: a masculine field removes the e_Const and StateE_Const markers, and a
        /// feminine one turns them into "e". The pronoun becomes "il" or "elle", and the all
        /// placeholder becomes "Tous" or "Toutes".
        /// </summary>
        public string MakeFeminineIfNeededFR(string value, bool isMasculineFieldType)
        {
            if (value.Contains(e_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(e_Const, string.Empty);
                }
                else
                {
                    value = value.Replace(e_Const, "e");
                }
            }
            
            if (value.Contains(StateE_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(StateE_Const, string.Empty);
                }
                else
                {
                    value = value.Replace(StateE_Const, "e");
                }
            }

            if (value.Contains(PersonalPronounConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(PersonalPronounConst, "il");
                }
                else
                {
                    value = value.Replace(PersonalPronounConst, "elle");
                }
            }

            if (value.Contains(AllConst))
            {
                if (isMasculineFieldType)
                {
                    // The capital is decided on the sentence before the replacement, while the
                    // placeholder is still in place. "Tous" stays capitalized only when the
                    // placeholder opens the sentence and becomes "tous" elsewhere.
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Tous"));
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Toutes"));
                }
            }
            
            return value;
        }

        /// <summary>
        /// Dutch and English handlers change nothing. Their placeholders are removed by the cleanup
        /// loop in MakeFeminineIfNeeded.
        /// </summary>
        public string MakeFeminineIfNeededNL(string value, bool isMasculineFieldType)
        {
            return value;
        }
        public string MakeFeminineIfNeededEN(string value, bool isMasculineFieldType)
        {
            return value;
        }

        /// <summary>
        /// Italian agreement: the pronoun becomes "lui" or "lei", and the e_Const, StateE_Const and
        /// sConst markers become "o" for masculine and "a" for feminine. The plural marker becomes
        /// "i" or "e". The sConst and plural endings pass through MakeUpperIfAtTheBeginning, so
        /// they are capitalized only when they open the sentence.
        /// </summary>
        public string MakeFeminineIfNeededIT(string value, bool isMasculineFieldType)
        {
            if (value.Contains(PersonalPronounConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(PersonalPronounConst, "lui");
                }
                else
                {
                    value = value.Replace(PersonalPronounConst, "lei");
                }
            }

            if (value.Contains(e_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(e_Const, "o");
                }
                else
                {
                    value = value.Replace(e_Const, "a");
                }
            }

            if (value.Contains(StateE_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(StateE_Const, "o");
                }
                else
                {
                    value = value.Replace(StateE_Const, "a");
                }
            }

            if (value.Contains(AllConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Tutti"));
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Tutto"));
                }
            }

            if (value.Contains(sConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(sConst, MakeUpperIfAtTheBeginning(value, sConst, "o"));
                }
                else
                {
                    value = value.Replace(sConst, MakeUpperIfAtTheBeginning(value, sConst, "a"));
                }
            }

            if (value.Contains("{" + PluriConst + "}"))
            {
                if (isMasculineFieldType)
                {
                    // Example: a masculine field turns the stem "nuov" followed by the plural
                    // marker into "nuovi". A feminine field gives "nuove".
                    value = value.Replace("{" + PluriConst + "}", MakeUpperIfAtTheBeginning(value, "{" + PluriConst + "}", "i"));
                }
                else
                {
                    value = value.Replace("{" + PluriConst + "}", MakeUpperIfAtTheBeginning(value, "{" + PluriConst + "}", "e"));
                }
            }
            return value;
        }
        /// <summary>
        /// Polish agreement: the pronoun becomes "on" or "ona". The e_Const marker becomes "y" or
        /// "a", StateE_Const becomes "y" or "i", and the all placeholder becomes "Wszyscy" or
        /// "Wszystkie", capitalized only at the start of the sentence.
        /// </summary>
        public string MakeFeminineIfNeededPL(string value, bool isMasculineFieldType)
        {
            if (value.Contains(PersonalPronounConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(PersonalPronounConst, "on");
                }
                else
                {
                    value = value.Replace(PersonalPronounConst, "ona");
                }
            }

            if (value.Contains(e_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(e_Const, "y");
                }
                else
                {
                    value = value.Replace(e_Const, "a");
                }
            }

            if (value.Contains(StateE_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(StateE_Const, "y");
                }
                else
                {
                    value = value.Replace(StateE_Const, "i");
                }
            }
            if (value.Contains(AllConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Wszyscy")); //everyone
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Wszystkie")); //all of them
                }
            }
            return value;
        }
        public string MakeFeminineIfNeededPT(string value, bool isMasculineFieldType)
        {
            if (value.Contains(e_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(e_Const, "o");
                }
                else
                {
                    value = value.Replace(e_Const, "a");
                }
            }

            if (value.Contains(StateE_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(StateE_Const, "o");
                }
                else
                {
                    value = value.Replace(StateE_Const, "a");
                }
            }

            if (value.Contains(PersonalPronounConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(PersonalPronounConst, "ele");
                }
                else
                {
                    value = value.Replace(PersonalPronounConst, "ela");
                }
            }

            if (value.Contains(AllConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Todos"));
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Todas"));
                }
            }
            return value;
        }
        /// <summary>
        /// Same marker and all-placeholder rules as Portuguese. The Spanish masculine pronoun is
        /// written with an accent, "él".
        /// </summary>
        public string MakeFeminineIfNeededES(string value, bool isMasculineFieldType)
        {
            if (value.Contains(e_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(e_Const, "o");
                }
                else
                {
                    value = value.Replace(e_Const, "a");
                }
            }

            if (value.Contains(StateE_Const))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(StateE_Const, "o");
                }
                else
                {
                    value = value.Replace(StateE_Const, "a");
                }
            }

            if (value.Contains(PersonalPronounConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(PersonalPronounConst, "él");
                }
                else
                {
                    value = value.Replace(PersonalPronounConst, "ella");
                }
            }

            if (value.Contains(AllConst))
            {
                if (isMasculineFieldType)
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Todos"));
                }
                else
                {
                    value = value.Replace(AllConst, MakeUpperIfAtTheBeginning(value, AllConst, "Todas"));
                }
            }
            return value;
        }

        /// <summary>
        /// Dispatches on the manager's language. Any language other than the seven checked here
        /// gets the English rules.
        /// </summary>
        private string GetFieldNameWithPronoun(string sentence, string key,string fieldName, bool isMasculineFieldType)
        {
            // The name is lowercased before an article is added. The vowel checks below then
            // compare against lowercase a, e, i, o, u only.
            fieldName = fieldName.ToLowerInvariant();
            if (IsLanguageFrench())
            {
                return GetFieldNameWithPronounFR(sentence, key, fieldName, isMasculineFieldType);
            }
            else if (IsLanguageSpanish())
            {
                return GetFieldNameWithPronounES(sentence, key, fieldName, isMasculineFieldType);
            }
            else if (IsLanguageGerman())
            {
                return GetFieldNameWithPronounDE(sentence, key, fieldName);
            }
            else if (IsLanguageItalian())
            {
                return GetFieldNameWithPronounIT(sentence, key, fieldName, isMasculineFieldType);
            }
            else if (IsLanguagePolski())
            {
                return GetFieldNameWithPronounPL(sentence, key, fieldName, isMasculineFieldType);
            }
            else if (IsLanguagePortuguese())
            {
                return GetFieldNameWithPronounPT(sentence, key, fieldName, isMasculineFieldType);
            }
            else if (IsLanguageDutch())
            {
                return GetFieldNameWithPronounNL(sentence, key, fieldName);
            }
            else
            {
                return GetFieldNameWithPronounEN(sentence, key, fieldName);
            }
        }

        /// <summary>
        /// Each key group picks an article from the field's gender and from whether the lowercased
        /// name starts with a vowel. MakeUpperIfAtTheBeginning capitalizes only the article, and
        /// the name is appended after it unchanged. Keys not listed give the bare name.
        /// </summary>
        private string GetFieldNameWithPronounFR(string sentence, string key, string fieldName, bool isMasculineFieldType)
        {
            if (key == TheProjectKey || key == TheReportKey || key == TheEmployeeKey || key == TheManagerKey || key == "{TheMissionOrderKey}" || key == TheProofKey)
            {
                // A leading vowel takes the elided article with no space. Example: "avance" gives
                // "l'avance", while "note" gives "la note".
                if (vowels.Contains(fieldName[0]))
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "l'") + fieldName;
                }
                else if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "le ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "la ") + fieldName;
                }
            }
            else if (key == TheReportsKey || key==TheEmployeesKey || key == TheProjectsKey || key==TheMissionOrdersKey)
            {
                // The French plural appends "s" directly and does not go through MakeWordPlural.
                return MakeUpperIfAtTheBeginning(sentence, key, "les ") + fieldName +"s";
            }
            else if (key == OneProjectKey || key == OneReportKey || key == OneEmployeeKey || key == OneManagerKey || key == OneMissionOrderKey)
            {
                // Example: masculine "rapport" gives "un rapport", and feminine "note" gives "une
                // note".
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "un ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "une ") + fieldName;
                }
            }
            else if (key == ProjectWithArticleKey || key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey)
            {
                // Example: "avance" gives "de l'avance", masculine "rapport" gives "du rapport",
                // and feminine "note" gives "de la note".
                if (vowels.Contains(fieldName[0]))
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "de l'") + fieldName;
                }
                else if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "du ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "de la ") + fieldName;
                }
            }
            else if (key == ThisReportKey || key == ThisEmployeeKey || key == ThisManagerKey
                  || key == ThisProjectKey || key == ThisMissionOrderKey)
            {
                // "cet" is used only for masculine names that start with a vowel. Example: "cet
                // employé" and "ce rapport", while every feminine name takes "cette".
                if (isMasculineFieldType)
                {
                    if (vowels.Contains(fieldName[0]))
                    {
                        return MakeUpperIfAtTheBeginning(sentence, key, "cet ") + fieldName;
                    }
                    else
                    {
                        return MakeUpperIfAtTheBeginning(sentence, key, "ce ") + fieldName;
                    }
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "cette ") + fieldName;
                }
            }
            else if (key == NoReportKey || key == NoProjectKey || key == "{NoMissionOrderKey}")
            {
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "aucun ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "aucune ") + fieldName;
                }
            }
            else if (key == FirstReportKey)
            {
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "premier ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "première ") + fieldName;
                }
            }
            else if (key == NewReportKey)
            {
                // The subject prefix is skipped so the key counts as sentence-initial and the
                // adjective is capitalized.
                string subject = "[Bratera] ";

                // The adjectives are passed already capitalized. They keep the capital only when
                // the key opens the sentence, after the prefix is removed, and are lowercased
                // otherwise. Masculine names starting with a vowel take "Nouvel", other masculine
                // names "Nouveau", and feminine names "Nouvelle".
                if (isMasculineFieldType)
                {
                    if (vowels.Contains(fieldName[0]))
                    {
                        if (sentence.StartsWith(subject))
                        {
                            var sentenceWithoutSubject = sentence.Substring(subject.Length);
                            return MakeUpperIfAtTheBeginning(sentenceWithoutSubject, key, "Nouvel ") + fieldName;

                        }
                        else
                            return MakeUpperIfAtTheBeginning(sentence, key, "Nouvel ") + fieldName;

                    }
                    else
                    {
                        if (sentence.StartsWith(subject))
                        {
                            var sentenceWithoutSubject = sentence.Substring(subject.Length);
                            return MakeUpperIfAtTheBeginning(sentenceWithoutSubject, key, "Nouveau ") + fieldName;

                        }
                        else
                            return MakeUpperIfAtTheBeginning(sentence, key, "Nouveau ") + fieldName;
                    }
                }
                else
                {
                    if (sentence.StartsWith(subject))
                    {
                        var sentenceWithoutSubject = sentence.Substring(subject.Length);
                        return MakeUpperIfAtTheBeginning(sentenceWithoutSubject, key, "Nouvelle ") + fieldName;
                    }
                    else
                        return MakeUpperIfAtTheBeginning(sentence, key, "Nouvelle ") + fieldName;
                }
            }
            else if (key == ANewReportKey)
            {
                // "un nouvel", "un nouveau" and "une nouvelle" follow the same gender and vowel
                // rules as the standalone adjective above, without the subject prefix handling.
                if (isMasculineFieldType)
                {
                    if (vowels.Contains(fieldName[0]))
                    {
                        return MakeUpperIfAtTheBeginning(sentence, key, "un nouvel ") + fieldName;
                    }
                    else
                    {
                        return MakeUpperIfAtTheBeginning(sentence, key, "un nouveau ") + fieldName;
                    }
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "une nouvelle ") + fieldName;
                }
            }
            else if (key == ToAReportKey ||  key == ToAProjectKey || key == ToAEmployeeKey || key == ToAManagerKey)
            {
                // Masculine names take "au". Feminine names take "à l'" before a vowel and "à la"
                // otherwise.
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "au ") + fieldName;
                }
                else if (vowels.Contains(fieldName[0]))
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "à l'") + fieldName;
                }
                return MakeUpperIfAtTheBeginning(sentence, key, "à la ") + fieldName;
            }
            else if (key == HisReportKey || key == HisEmployeeKey || key == HisManagerKey)
            {
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "son ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "sa ") + fieldName;
                }
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Spanish branches mostly return the article and name directly. Only the new-report key
        /// and the final fallback adjust the first letter to the key's position.
        /// </summary>
        private string GetFieldNameWithPronounES(string sentence, string key, string fieldName, bool isMasculineFieldType)
        {
            if (key == TheProjectKey || key == TheReportKey || key == TheEmployeeKey || key == TheManagerKey || key == TheProofKey)
            {
                // The Spanish articles are not passed through MakeUpperIfAtTheBeginning, so they
                // stay lowercase even at the start of a sentence.
                if (isMasculineFieldType)
                    return "el " + fieldName;
                else
                    return "la " + fieldName;
            }
            else if(key == TheReportsKey || key == TheEmployeesKey || key == TheProjectsKey)
            {
                // Plurals add "s" to the lowercased name. Example: masculine "informe" gives "los
                // informes".
                if (isMasculineFieldType)
                    return "los " + fieldName+"s";
                else
                    return "las "+ fieldName +"s";
            }
            else if (key == OneProjectKey || key == OneReportKey || key == OneEmployeeKey || key == OneManagerKey)
            {
                if (isMasculineFieldType)
                    return "un " + fieldName;
                else
                    return "una " + fieldName;
            }
            else if (key == ProjectWithArticleKey || key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey)
            {
                if(isMasculineFieldType)
                    return "del " + fieldName;
                else
                    return "de la " + fieldName;

            }
            else if (key == ThisReportKey || key == ThisEmployeeKey || key == ThisManagerKey)
            {
                if (isMasculineFieldType)
                    return "este " + fieldName;
                else
                    return "esta " + fieldName;

            }
            else if (key == NoReportKey || key == NoProjectKey)
            {
                if (isMasculineFieldType)
                    return "ningún " + fieldName;
                else
                    return "ninguna " + fieldName;
            }
            else if (key == FirstReportKey)
            {
                if (isMasculineFieldType)
                    return "primer " + fieldName;
                else
                    return "primera " + fieldName;
            }
            else if(key == NewReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "Nuevo ") + fieldName;
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "Nueva ") + fieldName;
            }
            else if (key == ANewReportKey)
            {
                if (isMasculineFieldType)
                    return "un nuevo " + fieldName;
                else
                    return "una nueva " + fieldName;
            }
            else if (key == TheSameProjectKey)
            {
                if (isMasculineFieldType)
                    return "el mismo " + fieldName;
                else
                    return "la misma " + fieldName;
            }
            else if (key == ToAReportKey || key==ToAProjectKey || key == ToAEmployeeKey || key == ToAManagerKey)
            {
                if (isMasculineFieldType)
                    return "al " + fieldName;
                else
                    return "a la "+ fieldName;
            }
            else if (key == HisReportKey || key == HisEmployeeKey || key == HisManagerKey)
            {
                // "su" is used for both genders.
                return "su " + fieldName;
            }
            else
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
        }
        /// <summary>
        /// Reads the grammar case from the suffix after the key, then builds the article followed
        /// by the noun. Declined keys get their article from GetLocalizedKeyArticle and their noun
        /// ending from GetGermanGrammarCaseEnding, with a fixed gender for each key: project
        /// neutral, report feminine, and employee, manager and proof masculine. Example: a dative
        /// report key with the name "abrechnung" gives "der Abrechnung".
        /// </summary>
        private string GetFieldNameWithPronounDE(string sentence, string key, string fieldName)
        {
            var keyWithGermanAbbrev = GetValueWithGrammarCaseFromSentence(key, sentence);
            GrammarCaseEnum grammarCase = GetGermanGrammarCaseFromKey(keyWithGermanAbbrev);
   
            // German plural keys always take the plural article in the sentence's case. The noun
            // is pluralized with a fixed gender per key.
            if (key == TheEmployeesKey || key == TheManagersKey)
            {
                // Example: the accusative employees key with "mitarbeiter" gives "die " from the
                // plural definite article, and "Mitarbeiter" unchanged because of its "er" ending,
                // so "die Mitarbeiter".
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.Definite) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Masculin);
            }
            else if (key == TheProjectsKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.Definite) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Neutral);
            }
            else if (key == TheReportsKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.Definite) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Feminin);
            }
            else if (key == TheProjectKey || key == TheReportKey || key == TheEmployeeKey || key == TheManagerKey || key == TheProofKey)
            {
                if (key == TheProjectKey)
                {
                    // Example: the genitive project key with "projekt" takes "des ", and
                    // ApplyGenitivToKey adds "s" after the final t, giving "des Projekts".
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.Definite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Neutral));
                }
                else if (key == TheReportKey)
                {
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Feminin, ArticleTypeEnum.Definite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Feminin));
                }
                else
                {
                    // Example: the dative with "angestellter" takes "dem ", and the special case
                    // swaps the final r for "n", giving "dem Angestellten".
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Masculin, ArticleTypeEnum.Definite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Masculin));
                }
            }
            else if (key == AProjectKey || key == AReportKey || key == AEmployeeKey || key == AManagerKey)
            {
                if (key == AProjectKey)
                {
                    // Example: the accusative neutral "projekt" takes "ein " and an unchanged
                    // noun, giving "ein Projekt".
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.Indefinite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Neutral));
                }
                else if (key == AReportKey)
                {
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Feminin, ArticleTypeEnum.Indefinite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Feminin));
                }
                else
                {
                    return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Masculin, ArticleTypeEnum.Indefinite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Masculin));
                }
            }
            else if (key == OneProjectKey || key == OneReportKey || key == OneEmployeeKey || key == OneManagerKey)
            {
                if (key == OneProjectKey)
                {
                    // The neutral key gets "eins " and every other key gets "einer ", whatever the
                    // case.
                    return "eins " + MakeGermanWordUpper(fieldName);
                }
                else
                {
                    return "einer " + MakeGermanWordUpper(fieldName);
                }

            }
            else if (key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey || key == ProjectWithArticleKey)
            {
                // "vom" here and "von den" below are fixed. The sentence's case and the field's
                // gender do not change them.
                return "vom " + MakeGermanWordUpper(fieldName);
            }
            else if (key == ProjectsWithArticleKey || key == ReportsWithArticleKey || key == EmployeesWithArticleKey || key == ManagersWithArticleKey)
            {
                return "von den " + MakeGermanWordUpper(fieldName);
            }
            else if (key == ThisEmployeeKey || key == ThisManagerKey)
            {
                // Example: the nominative with "mitarbeiter" gives "dieser Mitarbeiter". In the
                // dative the article becomes "diesem ".
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Masculin, ArticleTypeEnum.DemonstrativPronoun) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Masculin));
            }
            else if (key == ThisReportKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Feminin, ArticleTypeEnum.DemonstrativPronoun) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Feminin));
            }
            else if (key == ThisProjectKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.DemonstrativPronoun) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Neutral));
            }
            else if (key == TheseEmployeesKey || key == TheseManagersKey || key == TheseProjectsKey)
            {
                // These plural keys for employees, managers and projects all pluralize with the
                // masculine rules, which share a branch with the neutral ones.
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.DemonstrativPronoun) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Masculin);
            }
            else if (key == TheseReportsKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.DemonstrativPronoun) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Feminin);
            }
            else if (key == NoProjectKey)
            {
                // Example: the nominative project key with "projekt" gives "kein Projekt".
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.NegateIndefinite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Neutral));
            }
            else if (key == NoReportKey)
            {
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Feminin, ArticleTypeEnum.NegateIndefinite) + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Feminin));
            }
            else if (key == NewReportKey)
            {
                // The adjective gets the same feminine case ending as the noun it comes before.
                return GetGermanGrammarCaseEnding("Neue", grammarCase, LocalizedKeyGenderEnum.Feminin) + " " + MakeGermanWordUpper(GetGermanGrammarCaseEnding(fieldName, grammarCase, LocalizedKeyGenderEnum.Feminin));
            }
            else if (key == ANewReportKey)
            {
                // The adjective "neue" is declined with the feminine rules. In the dative it ends
                // in e and becomes "neuen". The name itself is only capitalized here, not
                // declined.
                return GetLocalizedKeyArticle(null, grammarCase, LocalizedKeyGenderEnum.Feminin, ArticleTypeEnum.Indefinite) + " " + GetGermanGrammarCaseEnding("neue", grammarCase, LocalizedKeyGenderEnum.Feminin) + " " + MakeGermanWordUpper(fieldName);
            }
            else if (key == HisReportKey || key == HisEmployeeKey || key == HisManagerKey)
            {
                // "sein" is fixed for every gender and case.
                return "sein " + MakeGermanWordUpper(fieldName);
            }
            else if (key == YourReport)
            {
                return GetGermanGrammarCaseEnding("Ihre ", grammarCase, LocalizedKeyGenderEnum.Feminin) + MakeGermanWordUpper(fieldName);
            }
            else if (key == YourReports)
            {
                return GetGermanGrammarCaseEnding("Ihr ", grammarCase, LocalizedKeyGenderEnum.Feminin) + MakeGermanWordPlural(key, fieldName, LocalizedKeyGenderEnum.Feminin);
            }
            else if(key == ToAReportKey || key == ToAEmployeeKey || key == ToAManagerKey || key == ToAProjectKey)
            {
                return "zum " + MakeGermanWordUpper(fieldName);
            }
            else 
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
        }

        /// <summary>
        /// Example: with no case suffix, a masculine field turns the pronoun placeholder into "er",
        /// a neutral one into "es", and a feminine or plural one into "sie".
        /// </summary>
        private string GetSentenceWithPersonalPronounForDE(string sentence, LocalizedKeyGenderEnum filedGender)
        {
            var keyWithGermanAbbrev = GetValueWithGrammarCaseFromSentence(PersonalPronounConst, sentence);
            GrammarCaseEnum grammarCase = GetGermanGrammarCaseFromKey(keyWithGermanAbbrev);
            switch (grammarCase)
            {
                case GrammarCaseEnum.Nominativ:
                    // When the sentence carries no case suffix, the plain placeholder text is what
                    // gets replaced. Dative, accusative and genitive pronouns are left untouched
                    // in the sentence.
                    var key = keyWithGermanAbbrev ?? "{PersonalPronoun}";

                    if(filedGender == LocalizedKeyGenderEnum.Feminin || filedGender == LocalizedKeyGenderEnum.Plural)
                    {
                        return sentence.Replace(key, "sie");
                    }
                    else if (filedGender == LocalizedKeyGenderEnum.Masculin)
                    {
                        return sentence.Replace(key, "er");
                    }
                    else
                    {
                        return sentence.Replace(key, "es");
                    }
            }

            return sentence;
        }

        /// <summary>
        /// Italian articles follow the first letter of the lowercased name. A vowel gives the
        /// elided form with a space after the apostrophe. For masculine names, a first letter found
        /// in italianChar, or an s in a name with no vowel at all, gives the lo, gli, allo or dello
        /// forms. Example: "progetto" gives "al progetto", "zaino" gives "allo zaino", and feminine
        /// "spesa" gives "alla spesa".
        /// </summary>
        private string GetFieldNameWithPronounIT(string sentence, string key, string fieldName, bool isMasculineFieldType)
        {
            if (key == ToAReportKey || key == ToAProjectKey || key == ToAEmployeeKey || key == ToAManagerKey)
            {
                // Italian elision: a leading vowel gives "all' " whatever the gender.
                if (vowels.Contains(fieldName[0]))
                    return MakeUpperIfAtTheBeginning(sentence, key, "all' ") + fieldName;
                else if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "allo ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "al ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "alla ") + fieldName;
            }
            else if (key == ToTheManagersKey || key == ToTheEmployeesKey || key == ToTheReportsKey)
            {
                // Masculine plurals take "agli" for the same first letters and "ai" otherwise.
                // Feminine plurals take "alle". The name is added as it was passed in.
                if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "agli ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "ai ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "alle ") + fieldName;
            }
            else if(key == YourReportsWithArticleKey || key == YourProjectsWithArticleKey || key == YourEmployeesWithArticleKey)
            {
                // The name is pluralized first, with its gender guessed from its last letter. The
                // possessive then follows the field's gender flag.
                fieldName = MakeItalianWordPlural(key, fieldName, GetItalianKeyGender(fieldName));
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "i tuoi ") + fieldName;
                }
                else
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "le tue ") + fieldName;
                }
            }
            else if (key == TheReportsKey || key == TheManagersKey || key == TheEmployeesKey || key == TheProjectsKey)
            {
                if (isMasculineFieldType)
                {
                    if ( ("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)) || vowels.Contains(fieldName[0]))
                        return MakeUpperIfAtTheBeginning(sentence, key, "gli ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "i ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "le ") + fieldName;
            }
            else if (key == FromTheManagerKey)
            {
                // Example: "amministratore" starts with a vowel and gives "dall' amministratore",
                // with a space after the apostrophe, whatever the gender.
                if (vowels.Contains(fieldName[0]))
                    return MakeUpperIfAtTheBeginning(sentence, key, "dall' ") + fieldName;

                else if (isMasculineFieldType)
                {
                    if ( ("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "dallo ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "dal ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "dalla ") + fieldName;

            }
            else if(key == FromYourManagerKey)
            {
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "dal tuo ") + fieldName;
                }else
                    return MakeUpperIfAtTheBeginning(sentence, key, "dalla tua ") + fieldName;
            }
            else if(key == ToYourManagerKey)
            {
                if (isMasculineFieldType)
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "al tuo ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "alla tua ") + fieldName;
            }
            else if (key == ProjectWithArticleKey || key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey || key == EmployeesWithArticleKey)
            {
                // The elided "dell' " comes before a vowel, then "dello" or "del" for masculine
                // names and "della" for feminine names.
                if (vowels.Contains(fieldName[0]))
                    return MakeUpperIfAtTheBeginning(sentence, key, "dell' ") + fieldName;

                else if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "dello ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "del ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "della ") + fieldName;

            } else if (key == EmployeesWithArticleKey || key == ReportsWithArticleKey)
            {
                if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)) || vowels.Contains(fieldName[0]))
                        return MakeUpperIfAtTheBeginning(sentence, key, "degli ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "dei ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "delle ") + fieldName;
            }
            else if (key == YourFirstReportWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "il tuo primo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "la tua prima ") + fieldName;
            }
            else if (key == YourReportWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "il tuo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "la tua ") + fieldName;

            }
            else if (key == MyReportsWithArticleKey)
            {
                fieldName = MakeItalianWordPlural(key, fieldName, GetItalianKeyGender(fieldName));
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "i miei ") + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, "le mie ") + fieldName;
            }
            else if (key == ThisManagerKey || key == ThisEmployeeKey || key == ThisReportKey  || key == ThisProjectKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "questo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "questa ") + fieldName;
            }
            else if (key == TheseReportsKey || key == TheseEmployeesKey || key == TheseManagersKey || key == TheseProjectsKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "questi ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "queste ") + fieldName;
            }
            else if (key == EachReportKey || key == EachEmployeeKey)
            {
                // Masculine names take "ciascuno" before the special first letters and "ciascun"
                // otherwise. Feminine names take "ciascun' " before a vowel and "ciascuna"
                // otherwise.
                if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "ciascuno ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "ciascun ") + fieldName;
                }
                else
                {
                    if(vowels.Contains(fieldName[0]))
                        return MakeUpperIfAtTheBeginning(sentence, key, "ciascun' ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "ciascuna ") + fieldName;
                }
            }
            else if (key == NewProjectKey || key == NewReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "nuovo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "nuova ") + fieldName;
            }
            else if (key == NewEmployeesKey )
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "nuovi ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "nuove ") + fieldName;
            }
            else if (key == OneProjectKey || key == OneEmployeeKey || key == OneManagerKey|| key == OneReportKey)
            {
                // Example: masculine "zaino" gives "uno zaino", "progetto" gives "un progetto",
                // and a feminine name takes "una".
                if (isMasculineFieldType)
                {
                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                        return MakeUpperIfAtTheBeginning(sentence, key, "uno ") + fieldName;

                    return MakeUpperIfAtTheBeginning(sentence, key, "un ") + fieldName;
                }
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "una ") + fieldName;
            }
            else if (key == RelativeToTheReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "il relativo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "la relativa ") + fieldName;
            }
            else if (key == ANewReportKey || key == ANewEmployeeKey || key == ANewManagerKey || key == ANewProjectKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "un nuovo ") + fieldName;

                return MakeUpperIfAtTheBeginning(sentence, key, "una nuova ") + fieldName;
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Dutch articles come from GetLocalizedKeyArticle, always in the nominative, with a fixed
        /// gender for each key group. The whole article and name is then capitalized when the key
        /// opens the sentence. Example: the report key with "rapport" gives "het rapport", or "Het
        /// rapport" at the start.
        /// </summary>
        private string GetFieldNameWithPronounNL(string sentence, string key, string fieldName)
        {
            if (key == TheReportKey || key == TheProjectKey)
            {
                // The Dutch report and project both take the neuter article, so the result is "het
                // " plus the name.
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.Definite) + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else if (key == TheManagerKey || key == TheEmployeeKey || key == TheProofKey)
            {
                // Manager, employee and proof keys take the masculine article "de ".
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Masculin, ArticleTypeEnum.Definite) + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else if (key == TheReportsKey || key == TheManagersKey || key == TheEmployeesKey || key == TheProjectsKey)
            {
                // The Dutch plural appends "s" directly after the plural article.
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Plural, ArticleTypeEnum.Definite) + fieldName+ "s";
                // Example: "manager" gives "de managers". The plural only appends "s".
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else if (key == AReportKey || key == AManagerKey || key == AEmployeeKey || key == AProjectKey)
            {
                // The Dutch indefinite article is "een " for every gender, so the neutral gender
                // passed here gives the same result as any other.
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.Indefinite) + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else if (key == ItSReportKey)
            {
               // Only the possessive pronoun is used here; the field name itself is not output.
               fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.HisPossessivPronoun);
               return MakeUpperIfAtTheBeginning(sentence, key, fieldName) ;
            }
            else if (key == ThisReportKey || key == ThisProjectKey)
            {
                // Example: "rapport" gives "dit rapport". The masculine branch below uses "deze "
                // instead.
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Neutral, ArticleTypeEnum.DemonstrativPronoun) + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else if (key == ThisManagerKey || key == ThisEmployeeKey)
            {
                fieldName = GetLocalizedKeyArticle(null, GrammarCaseEnum.Nominativ, LocalizedKeyGenderEnum.Masculin, ArticleTypeEnum.DemonstrativPronoun) + fieldName;
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Portuguese articles follow the field's gender. Many branches pass the article and the
        /// name together to MakeUpperIfAtTheBeginning, and in every branch only the first letter,
        /// which is the article's, is capitalized. Example: masculine "relatório" at the start of a
        /// sentence gives "O relatório".
        /// </summary>
        private string GetFieldNameWithPronounPT(string sentence, string key, string fieldName, bool isMasculineFieldType)
        {
            if (key == TheProjectKey || key == TheReportKey || key == TheEmployeeKey || key == TheManagerKey || key == TheProofKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "o ") + fieldName;
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "a ") + fieldName;
            }
            else if (key == TheReportsKey || key == TheEmployeesKey || key == TheProjectsKey)
            {
                // For the feminine form the article and the plural are passed together, so the
                // capital, if any, falls on the article.
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "os ") + fieldName +"s";
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "as "+ fieldName + "s");
            }
            else if (key == OneProjectKey || key == OneReportKey || key == OneEmployeeKey || key == OneManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "um ") + fieldName;
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "uma " + fieldName);
            }
            else if (key == ProjectWithArticleKey || key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey || key == FromTheManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "do " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "da " + fieldName);
            }
            else if (key == ThisReportKey || key == ThisEmployeeKey || key == ThisManagerKey || key == ThisProjectKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "este " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "esta " + fieldName);

            }
            else if (key == NoReportKey || key == NoProjectKey || key == NoManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "nenhum " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "nenhuma " + fieldName);
            }
            else if (key == FirstReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "primeiro " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "primeira " + fieldName);
            }
            else if (key == NewReportKey || key == NewProjectKey || key == ANewManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "novo " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "nova " + fieldName);
            }
            else if (key == NewEmployeesKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "novos " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "novas " + fieldName);
            }else if (key == ToTheEmployeesKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "os novos " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "as novas " + fieldName);
            }
            else if (key == YourReportWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "o seu " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "a sua " + fieldName);
            }
            else if (key == ANewReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "um novo " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "uma nova " + fieldName);
            }
            else if (key == ToAReportKey || key == ToAProjectKey || key == ToAEmployeeKey || key == ToAManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "ao " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "à " + fieldName);
            }
            else if (key == HisReportKey || key == HisEmployeeKey || key == HisManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "o seu " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "a sua " + fieldName);
            }
            else if (key == EachEmployeeKey)
            {
                // "qualquer" for employees and "cada" for reports do not change with gender.
                return MakeUpperIfAtTheBeginning(sentence, key, "qualquer " + fieldName);
            }
            else if (key == EachReportKey)
            {
                return MakeUpperIfAtTheBeginning(sentence, key, "cada " + fieldName);
            }
            else if (key == EmployeesWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "dos " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "das " + fieldName);
            }
            else if (key == FromYourManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "do seu " + fieldName);
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "da sua " + fieldName);
            }
            else if (key == MyReportsWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "os meus " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "as minhas " + fieldName);
            }
            else if (key == TheseReportsKey || key == TheseEmployeesKey || key == TheseProjectsKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "estes " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "estas " + fieldName);
            }
            else if (key == ToTheManagersKey || key == ToTheReportsKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "aos " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "às " + fieldName);
            }
            else if (key == YourProjectsWithArticleKey || key == YourReportsWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "os seus " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "as suas " + fieldName);
            }
            else if (key == YourFirstReportWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "o seu primeiro " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "a sua primeira " + fieldName);
            }
            else if(key == ToYourManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "ao seu " + fieldName);

                return MakeUpperIfAtTheBeginning(sentence, key, "à sua " + fieldName);
            }
            else if (key == TheSameProjectKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "o mesmo " + fieldName);

                return MakeUpperIfAtTheBeginning(sentence, key, "a mesma " + fieldName);
            }
            else if (key == ReportsWithArticleKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "dos " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "das " + fieldName);
            }
            else if (key == RelativeToTheReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "relativo ao " + fieldName);
                // Both genders start with "relativo". Only the contraction, "ao" or "à", follows
                // the field's gender.
                return MakeUpperIfAtTheBeginning(sentence, key, "relativo à " + fieldName);
            }
            else if(key == AReportKey || key == AProjectKey || key == AEmployeeKey || key == AManagerKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "um " + fieldName);
                return MakeUpperIfAtTheBeginning(sentence, key, "uma " + fieldName);
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Polish has no articles, so many keys return the bare name. Only the demonstrative,
        /// first, new, to and possessive keys add a word, and plural keys go through
        /// MakePLWordPlural.
        /// </summary>
        private string GetFieldNameWithPronounPL(string sentence, string key, string fieldName, bool isMasculineFieldType)
        {
            if (key == TheProjectKey || key == TheReportKey || key == TheEmployeeKey || key == TheManagerKey || key == TheProofKey)
            {
                // Polish has no articles, so these keys return the bare name.
                return fieldName;
            }
            else if (key == TheReportsKey || key == TheEmployeesKey || key == TheProjectsKey)
            {
                return MakePLWordPlural(fieldName);
            }
            else if (key == OneProjectKey || key == OneReportKey || key == OneEmployeeKey || key == OneManagerKey)
            {
                return fieldName;
            }
            else if (key == ProjectWithArticleKey || key == ReportWithArticleKey || key == EmployeeWithArticleKey || key == ManagerWithArticleKey)
            {
                return fieldName;
            }
            else if (key == ThisReportKey || key == ThisEmployeeKey || key == ThisManagerKey)
            {
                if (isMasculineFieldType)
                    return "ten " + fieldName;
                else
                    return "ta " + fieldName;
            }
            else if (key == NoReportKey || key == NoProjectKey)
            {
                // "bez" here and "do" for the to-keys are the same for both genders.
                if (isMasculineFieldType)
                    return "bez " + fieldName;
                else
                    return "bez " + fieldName;
            }
            else if (key == FirstReportKey)
            {
                if (isMasculineFieldType)
                    return "pierwszy " + fieldName;
                else
                    return "pierwsza " + fieldName;
            }
            else if (key == NewReportKey)
            {
                if (isMasculineFieldType)
                    return MakeUpperIfAtTheBeginning(sentence, key, "Nowy ") + fieldName;
                else
                    return MakeUpperIfAtTheBeginning(sentence, key, "Nowa  ") + fieldName;

            }
            else if (key == ANewReportKey)
            {
                if (isMasculineFieldType)
                    return "nowy " + fieldName;
                else
                    return "nowa " + fieldName;
            }
            else if (key == ToAReportKey || key == ToAProjectKey || key == ToAEmployeeKey || key == ToAManagerKey)
            {
                if (isMasculineFieldType)
                    return "do " + fieldName;
                else
                    return "do " + fieldName;
            }
            else if (key == HisReportKey || key == HisEmployeeKey || key == HisManagerKey)
            {
                if (isMasculineFieldType)
                    return "jego " + fieldName;
                else
                    return "jej " + fieldName;
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Only the indefinite, plural and mission-order "this" keys add a word. Every other
        /// English key gives the bare name, capitalized only at the start of the sentence.
        /// </summary>
        private string GetFieldNameWithPronounEN(string sentence, string key,string fieldName)
        {
            if (key == AReportKey || key == AEmployeeKey || key == AManagerKey || key == AProjectKey)
            {
                // English "an" is used before a lowercase vowel letter, for example "an expense".
                // The choice looks at the letter, not the sound.
                if (vowels.Contains(fieldName[0]))
                {
                    return MakeUpperIfAtTheBeginning(sentence, key, "an ") + fieldName;
                }
                return MakeUpperIfAtTheBeginning(sentence, key, "a ") + fieldName;
            }
            else if (key == TheReportsKey || key == TheEmployeesKey || key == TheProjectsKey || key.Equals(TheMissionOrdersKey, StringComparison.OrdinalIgnoreCase))
            {
                // The plural simply appends "s": "report" gives "the reports". Only the
                // mission-order keys are compared ignoring case, and the others must match
                // exactly.
                return MakeUpperIfAtTheBeginning(sentence, key, "the ") + fieldName + "s";
            }
            else if (key.Equals(ThisMissionOrderKey, StringComparison.OrdinalIgnoreCase))
            {
                return MakeUpperIfAtTheBeginning(sentence, key, "this ") + fieldName;
            }
            else
            {
                return MakeUpperIfAtTheBeginning(sentence, key, fieldName);//Noun with no need to add this/that/his/her/...
            }
        }

        /// <summary>
        /// Each language check lowercases Language, so a manager built with "FR" still counts as
        /// French.
        /// </summary>
        public bool IsLanguageFrench()
        {
            return (Language.ToLowerInvariant() == "fr");
        }
        public bool IsLanguageItalian()
        {
            return (Language.ToLowerInvariant() == "it");
        }
        public bool IsLanguagePolski()
        {
            return (Language.ToLowerInvariant() == "pl");
        }
        public bool IsLanguagePortuguese()
        {
            return (Language.ToLowerInvariant() == "pt");
        }
        public bool IsLanguageSpanish()
        {
            return (Language.ToLowerInvariant() == "es");
        }
        public bool IsLanguageEnglish()
        {
            return (Language.ToLowerInvariant() == "en");
        }
        /// <summary>
        /// German is checked in many places, including pluralization, declension, passive articles
        /// and pronoun handling, so changing the German code affects all of them at once.
        /// </summary>
        public bool IsLanguageGerman()
        {
            return (Language.ToLowerInvariant() == "de");
        }
        public bool IsLanguageDutch()
        {
            return (Language.ToLowerInvariant() == "nl");
        }

        /// <summary>
        /// Polish plural: a final k becomes "ce", a final r takes "zy", and anything else takes
        /// "y". Example: "raport" gives "raporty".
        /// </summary>
        private static string MakePLWordPlural(string upperIfNeeded)
        {
            // The checks are case-sensitive, so a name ending in an uppercase letter always takes
            // "y".
            if (upperIfNeeded.EndsWith("k"))
                return upperIfNeeded.Substring(0, upperIfNeeded.Length - 1) + "ce";
            else if (upperIfNeeded.EndsWith("r"))
                return upperIfNeeded + "zy";
            else
                return upperIfNeeded + "y";
        }
        /// <summary>
        /// Returns an empty string when any argument is blank. Otherwise only the first letter
        /// changes case: it is capitalized when the sentence begins with the key and lowercased
        /// when it does not.
        /// </summary>
        private static string MakeUpperIfAtTheBeginning(string sentence, string key, string localizedString)
        {
            if (string.IsNullOrWhiteSpace(sentence) || string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(localizedString))
                return string.Empty;

            var upper = sentence.BeginsWith(key);

            // When the first letter already has the wanted case, the string is returned as it is,
            // with no copy made.
            if (upper == char.IsUpper(localizedString[0]))
                return localizedString;

            var chars = localizedString.ToCharArray();
            // Invariant casing keeps the result independent of the thread's culture, so a
            // lowercase i is never turned into a dotted capital İ.
            chars[0] = upper ? char.ToUpperInvariant(chars[0]) : char.ToLowerInvariant(chars[0]);
            return new string(chars);
        }
        /// <summary>
        /// Return true if the specified sentence have a vowel in it
        /// </summary>
        /// <param name="sentance">The sentence to test, "Rapport", "HelloWorld", "CECIESTUNPHRASE", etc.</param>
        /// <returns>True if the string contains a vowel</returns>
        public bool CheckIfHasVowel(string sentance) => sentance.IndexOfAny(vowels) != -1;

        /// <summary>
        /// Returns the article with a trailing space for the given type, case and gender. It
        /// returns null when there is no matching entry. Only the Italian branches read fieldName,
        /// so the other callers can pass null.
        /// </summary>
        public string GetLocalizedKeyArticle(string fieldName, GrammarCaseEnum grammarCase, LocalizedKeyGenderEnum keyGender, ArticleTypeEnum articleType) 
        {
            // The outer switch is on the article type and the inner one on the grammar case, so a
            // new article form needs a case at both levels. Any combination without a return falls
            // through the breaks to the final null.
            switch (articleType)
            {
                case ArticleTypeEnum.Definite:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            // Nominative is the only case that checks the language here. German
                            // and Dutch pick the article by gender, and Italian also reads the
                            // name's first letter, so Italian callers must pass a non-empty name.
                            if (this.IsLanguageGerman())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                    return "die ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                    return "der ";
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "das ";
                            }

                            else if (this.IsLanguageDutch())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural || keyGender == LocalizedKeyGenderEnum.Masculin)
                                    return "de ";
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "het ";
                            }
                            else if (IsLanguageItalian())
                            {
                                // Italian elision returns "l' " with a space after the apostrophe,
                                // like the other Italian elided forms in this class.
                                if (vowels.Contains(fieldName[0]))
                                    return "l'" + " ";
                                else if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                    return "la ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                {
                                    if(("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                                        return "lo ";

                                    return "il ";
                                }
                                    
                            }
                            break;
                        // The dative, accusative and genitive branches do not check the language.
                        // They return the German forms for any language.
                        case GrammarCaseEnum.Dativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "der ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "dem ";
                            else if (keyGender == LocalizedKeyGenderEnum.Plural)
                                return "den ";
                            break;
                        case GrammarCaseEnum.Accusativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "die ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "den ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "das ";
                            break;
                        case GrammarCaseEnum.Genitiv:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "der ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "des ";
                            break;
                    }

                    break;
                case ArticleTypeEnum.Indefinite:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            // These are separate ifs, unlike the definite branch. A German plural,
                            // which has no match, falls through the Dutch and Italian checks and
                            // then to null.
                            if (this.IsLanguageGerman())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                    return "eine ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "ein ";
                            }
                            if (this.IsLanguageDutch())
                            {
                                // Dutch "een " is used for every gender.
                                return "een ";
                            }
                            if (IsLanguageItalian())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                {
                                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                                        return "uno ";

                                    return "un ";
                                }
                                    
                                else if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                {
                                    // Feminine names starting with a vowel take the elided "un' ",
                                    // and other feminine names take "una ".
                                    if (vowels.Contains(fieldName[0]))
                                        return "un' ";

                                    return "una ";
                                }
                            }
                            break;
                        case GrammarCaseEnum.Dativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "einer ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "einem ";
                            break;
                        case GrammarCaseEnum.Accusativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "eine ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "einen ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "ein ";
                            break;
                        case GrammarCaseEnum.Genitiv:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "einer ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "eines ";
                            break;
                    }
                    break;
                case ArticleTypeEnum.NegateIndefinite:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            if (this.IsLanguageGerman())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                    return "keine ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "kein ";
                            }
                            else if (IsLanguageItalian())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                {
                                    if (("s".Contains(fieldName.Substring(0, 1)) && !CheckIfHasVowel(fieldName)) || italianChar.Contains(fieldName.Substring(0, 1)))
                                        return "nessuna  ";

                                    return "nessun ";
                                }
                                else if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                {
                                    if (vowels.Contains(fieldName[0]))
                                        return "nessun' ";

                                    return "nessuna  ";
                                }
                                break;
                            }
                            break;
                        case GrammarCaseEnum.Dativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "keiner ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "keinem ";
                            else if (keyGender == LocalizedKeyGenderEnum.Plural)
                                return "keinen ";
                            break;
                        case GrammarCaseEnum.Accusativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "keine ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "keinen ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "kein ";
                            break;
                        case GrammarCaseEnum.Genitiv:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "keiner ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "keines ";
                            break;
                    }
                    break;
                case ArticleTypeEnum.DemonstrativPronoun:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            if (this.IsLanguageGerman())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                    return "diese ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                    return "dieser ";
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "dieses ";
                            }
                            else if (this.IsLanguageDutch())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Plural)
                                {
                                    return "deze ";
                                }
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "dit ";
                            }
                            break;
                        case GrammarCaseEnum.Dativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "dieser ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "diesem ";
                            else if (keyGender == LocalizedKeyGenderEnum.Plural)
                                return "diesen ";
                            break;
                        case GrammarCaseEnum.Accusativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "diese ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "diesen ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "dieses ";
                            break;
                        case GrammarCaseEnum.Genitiv:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "dieser ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "dieses ";
                            break;
                    }
                    break;
                // No branch in this article type checks the language, and every form it returns is
                // German.
                case ArticleTypeEnum.MyPossessivPronoun:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "meine ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "meiner ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "meins ";
                            break;
                        case GrammarCaseEnum.Dativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                return "meiner ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "meinem ";
                            else if (keyGender == LocalizedKeyGenderEnum.Plural)
                                return "meinen ";
                            break;
                        case GrammarCaseEnum.Accusativ:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "meine ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                return "meinen ";
                            else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "meins ";
                            break;
                        case GrammarCaseEnum.Genitiv:
                            if (keyGender == LocalizedKeyGenderEnum.Feminin || keyGender == LocalizedKeyGenderEnum.Plural)
                                return "meiner ";
                            else if (keyGender == LocalizedKeyGenderEnum.Masculin || keyGender == LocalizedKeyGenderEnum.Neutral)
                                return "meines ";
                            break;
                    }
                    break;
                case ArticleTypeEnum.HisPossessivPronoun:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            // The Dutch possessive has no trailing space, so callers use it alone,
                            // without the field name.
                            if (this.IsLanguageDutch())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                    return "haar";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                    return "hem";
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "het";
                            }
                            break;
                    }
                    break;
                // Only Dutch nominative subject pronouns exist here. Every other language or case
                // returns null.
                case ArticleTypeEnum.ReferToSubject:
                    switch (grammarCase)
                    {
                        case GrammarCaseEnum.Nominativ:
                            if (this.IsLanguageDutch())
                            {
                                if (keyGender == LocalizedKeyGenderEnum.Feminin)
                                    return "zij ";
                                else if (keyGender == LocalizedKeyGenderEnum.Masculin)
                                    return "hij ";
                                else if (keyGender == LocalizedKeyGenderEnum.Neutral)
                                    return "het ";
                            }
                            break;
                    }
                    break;
            }

            // Callers add the name to this result, and string concatenation treats null as empty,
            // so a null here leaves only the name in the output.
            return null;
        }


        /// <summary>
        /// Return the code of a language from a country code in parameter
        /// </summary>
        /// <param Name="companyCountryCode">Country code representing the country of a company</param>
        /// <returns>string, language code, "FR" by default</returns>
        public static string GetLanguageFromCompanyCountry(string companyCountryCode = null)
        {
            // Known country codes map to a lowercase language code. An unknown code gives "EN" and
            // a blank one gives "FR".
            if (!string.IsNullOrWhiteSpace(companyCountryCode))
            {
                // Example: "be" is upper-cased to "BE" and gives "fr", while "XX" gives "EN".
                // GetLocalizationManager lowercases the language it receives, so the upper-case
                // fallbacks load the same managers as "en" and "fr".
                if (CountryCodeToLanguageCode.ContainsKey(companyCountryCode.ToUpperInvariant()))
                    return CountryCodeToLanguageCode[companyCountryCode.ToUpperInvariant()];
                else
                    return "EN";
            }
            else
                return "FR";
        }
        /// <summary>
        /// Return if the language is valid or not
        /// </summary>
        /// <param Name="language"></param>
        public static bool IsLanguageValid(string language)
        {
            // Valid means exactly two letters that match an accepted language, ignoring case.
            return !string.IsNullOrWhiteSpace(language) && language.Length == 2 && AcceptedLanguages.Any(acceptedLanguage => acceptedLanguage.Equals(language, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Parse the dictionary of properties from the localization file to be able to deserialize them
        /// </summary>
        /// <param name="translationFileJsonFormat"></param>
        /// <returns></returns>
        public Dictionary<string, object> ParsePropertiesForTranslationFile(Dictionary<string, object> translationFileJsonFormat)
        {
            // Builds a new dictionary and leaves the input unchanged. Each value is converted by
            // GetValue, which recurses through nested objects.
            Dictionary<string, object> translationFileCorrectedFormat = new Dictionary<string, object>();

            foreach(var property in translationFileJsonFormat)
            {
                translationFileCorrectedFormat[property.Key] = GetValue(property.Value);
            }

            return translationFileCorrectedFormat;
        }

        private object GetValue(object value)
        {
            // Nested JSON objects are turned into dictionaries and handled recursively. Only
            // strings that contain at least one known key are localized. Every other value is
            // returned unchanged.
            if(value is JObject objectValue)
            {
               // ToObject converts only the top level into a dictionary. Nested objects stay
               // JObject values and are converted when ParsePropertiesForTranslationFile passes
               // them back to GetValue.
               var valueDict = objectValue.ToObject<Dictionary<string, object>>();
                return ParsePropertiesForTranslationFile(valueDict);
            }else if(value is string stringValue && Constants.KeysList.Any(key => stringValue.Contains(key)))
            {
                // The order matters. Braces are removed from the arg markers first so
                // string.Format does not treat them as format items. The field-name keys are then
                // resolved, and finally the arg markers get their braces back.
                return ProcessArgsPlaceholders(ParseLocalizedString(string.Format(CultureInfo.InvariantCulture, ProcessArgsPlaceholders(stringValue))));
            }
            else
            {
                // Numbers, booleans, arrays and strings that contain no known key are returned as
                // they were.
                return value;
            }
        }

        /// <summary>
        /// Toggles the braces around "argN" markers. If the value holds "{arg1}", the braces are
        /// dropped, giving "arg1". Otherwise every bare "arg1" is wrapped back into "{arg1}".
        /// GetValue calls this before and after formatting, so the markers cross string.Format and
        /// ParseLocalizedString as plain words and come out as "{argN}" again.
        /// </summary>
        private string ProcessArgsPlaceholders(string value)
        {
            string pattern = @"\{(arg\d+)\}";
            string replacement = "$1";

            // The decision is made for the whole string. If even one braced marker exists, every
            // braced marker is unwrapped and bare markers are left alone. Example: "{arg1} of
            // arg2" gives "arg1 of arg2".
            if (Regex.IsMatch(value, pattern))
            {
                return Regex.Replace(value, pattern, replacement);
            }
            else
            {
                // Example: "arg1 of arg2" gives "{arg1} of {arg2}". The pattern also matches
                // inside longer words, so "targ1" becomes "t{arg1}".
                pattern = @"(arg\d+)";
                replacement = "{$1}";
                return Regex.Replace(value, pattern, replacement);
            }
        }
    }
}
