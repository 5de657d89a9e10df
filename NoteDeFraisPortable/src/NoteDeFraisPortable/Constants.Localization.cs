/*
 * Defines the placeholder strings found in localized texts and sorts them by field: report,
 * project, employee, manager, mission order and proof. The localization code can then tell which
 * field a placeholder names, whether it is plural and which German gender it has. PluralKeysList
 * marks the plural placeholders, and KeysList joins the six field lists. LocalizedKeyGenderDE is
 * built from all of them when the class initializes. A new placeholder must go into its field's
 * list, and into PluralKeysList if plural. Otherwise it is missing from KeysList and has no German
 * gender. The static fields depend on one another, so the order of their declarations matters.
 */
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Placeholders of the localized strings that LocalizationManager replaces with the company's field names
    /// (report, project, employee, manager, mission order, proof), with the article, number and gender the language needs.
    /// A placeholder is its name in braces, e.g. "{TheReportKey}" or, for the bare field names, "{Report}".
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Holds the bare field names, singular and plural. Each one also appears in its field's
        /// list, and the plural ones appear in PluralKeysList.
        /// </summary>
        public static class FieldNameKeys
        {
            public const string Report = "{Report}";
            public const string Reports = "{Reports}";
            public const string Project = "{Project}";
            public const string Projects = "{Projects}";
            public const string Employee = "{Employee}";
            public const string Employees = "{Employees}";
            public const string Manager = "{Manager}";
            public const string Managers = "{Managers}";
            public const string MissionOrder = "{MissionOrder}";
            public const string MissionOrders = "{MissionOrders}";
            public const string Proof = "{Proof}";
            public const string Proofs = "{Proofs}";
        }

        /// <summary>
        /// These constants are sorted by name, not by field. Which field each belongs to is set
        /// only by the lists further down.
        /// </summary>
        public const string AEmployeeKey = "{AEmployeeKey}";
        public const string AManagerKey = "{AManagerKey}";
        public const string ANewEmployeeKey = "{ANewEmployeeKey}";
        public const string ANewManagerKey = "{ANewManagerKey}";
        public const string ANewProjectKey = "{ANewProjectKey}";
        public const string ANewReportKey = "{ANewReportKey}";
        public const string AProjectKey = "{AProjectKey}";
        public const string AReportKey = "{AReportKey}";
        public const string EachEmployeeKey = "{EachEmployeeKey}";
        public const string EachReportKey = "{EachReportKey}";
        public const string EmployeeWithArticleKey = "{EmployeeWithArticleKey}";
        public const string EmployeesWithArticleKey = "{EmployeesWithArticleKey}";
        public const string FirstReportKey = "{FirstReportKey}";
        public const string FromTheManagerKey = "{FromTheManagerKey}";
        public const string FromYourManagerKey = "{FromYourManagerKey}";
        public const string HisEmployeeKey = "{HisEmployeeKey}";
        public const string HisManagerKey = "{HisManagerKey}";
        public const string HisReportKey = "{HisReportKey}";
        public const string ItSReportKey = "{ItSReportKey}";
        public const string ManagerWithArticleKey = "{ManagerWithArticleKey}";
        public const string ManagersWithArticleKey = "{ManagersWithArticleKey}";
        public const string MyReportsWithArticleKey = "{MyReportsWithArticleKey}";
        public const string NewEmployeesKey = "{NewEmployeesKey}";
        public const string NewProjectKey = "{NewProjectKey}";
        public const string NewReportKey = "{NewReportKey}";
        public const string NoManagerKey = "{NoManagerKey}";
        public const string NoProjectKey = "{NoProjectKey}";
        public const string NoReportKey = "{NoReportKey}";
        public const string OneEmployeeKey = "{OneEmployeeKey}";
        public const string OneManagerKey = "{OneManagerKey}";
        public const string OneMissionOrderKey = "{OneMissionOrderKey}";
        public const string OneProjectKey = "{OneProjectKey}";
        public const string OneReportKey = "{OneReportKey}";
        public const string ProjectWithArticleKey = "{ProjectWithArticleKey}";
        public const string ProjectsWithArticleKey = "{ProjectsWithArticleKey}";
        public const string RelativeToTheReportKey = "{RelativeToTheReportKey}";
        public const string ReportWithArticleKey = "{ReportWithArticleKey}";
        public const string ReportsWithArticleKey = "{ReportsWithArticleKey}";
        public const string TheEmployeeKey = "{TheEmployeeKey}";
        public const string TheEmployeesKey = "{TheEmployeesKey}";
        public const string TheManagerKey = "{TheManagerKey}";
        public const string TheManagersKey = "{TheManagersKey}";
        public const string TheMissionOrdersKey = "{TheMissionOrdersKey}";
        public const string TheProjectKey = "{TheProjectKey}";
        public const string TheProjectsKey = "{TheProjectsKey}";
        public const string TheProofKey = "{TheProofKey}";
        public const string TheReportKey = "{TheReportKey}";
        public const string TheReportsKey = "{TheReportsKey}";
        public const string TheSameProjectKey = "{TheSameProjectKey}";
        public const string TheseEmployeesKey = "{TheseEmployeesKey}";
        public const string TheseManagersKey = "{TheseManagersKey}";
        public const string TheseProjectsKey = "{TheseProjectsKey}";
        public const string TheseReportsKey = "{TheseReportsKey}";
        public const string ThisEmployeeKey = "{ThisEmployeeKey}";
        public const string ThisManagerKey = "{ThisManagerKey}";
        public const string ThisMissionOrderKey = "{ThisMissionOrderKey}";
        public const string ThisProjectKey = "{ThisProjectKey}";
        public const string ThisReportKey = "{ThisReportKey}";
        public const string ToAEmployeeKey = "{ToAEmployeeKey}";
        public const string ToAManagerKey = "{ToAManagerKey}";
        public const string ToAProjectKey = "{ToAProjectKey}";
        public const string ToAReportKey = "{ToAReportKey}";
        public const string ToTheEmployeesKey = "{ToTheEmployeesKey}";
        public const string ToTheManagersKey = "{ToTheManagersKey}";
        public const string ToTheReportsKey = "{ToTheReportsKey}";
        public const string ToYourManagerKey = "{ToYourManagerKey}";
        public const string YourEmployeesWithArticleKey = "{YourEmployeesWithArticleKey}";
        public const string YourFirstReportWithArticleKey = "{YourFirstReportWithArticleKey}";
        public const string YourProjectsWithArticleKey = "{YourProjectsWithArticleKey}";
        /// <summary>
        /// YourReport and YourReports lack the Key suffix of their neighbours, but they are listed
        /// with the report placeholders like the rest.
        /// </summary>
        public const string YourReport = "{YourReport}";
        public const string YourReportWithArticleKey = "{YourReportWithArticleKey}";
        public const string YourReports = "{YourReports}";
        public const string YourReportsWithArticleKey = "{YourReportsWithArticleKey}";

        /// <summary>
        /// Gender placeholders: "{e}" and "{StateE}" take the feminine ending, "{s}" the Italian ending,
        /// "{PersonalPronoun}" the pronoun and "{All}" the word for "all" of the field's gender.
        /// </summary>
        public const string e_Const = "{e}";
        public const string StateE_Const = "{StateE}";
        public const string sConst = "{s}";
        public const string PersonalPronounConst = "{PersonalPronoun}";
        public const string AllConst = "{All}";
        /// <summary>
        /// Used in braces: "{Passiv}" (German article of a passive sentence), "{Pluri}" (Italian plural ending).
        /// </summary>
        public const string PassivConst = "Passiv";
        /// <summary>
        /// Unlike the brace-wrapped constants above, these two hold bare names. GenderKeys wraps
        /// Pluri in braces itself, while Passiv appears in none of the lists here.
        /// </summary>
        public const string PluriConst = "Pluri";

        /// <summary>
        /// Five constants plus "{Pluri}" built at initialization. It has six entries and no
        /// "{Passiv}".
        /// </summary>
        public static readonly List<string> GenderKeys = new List<string> { e_Const, StateE_Const, sConst, PersonalPronounConst, AllConst, "{" + PluriConst + "}" };

        /// <summary>
        /// German grammar-case markers that may follow a placeholder: dative, nominative, genitive, accusative.
        /// </summary>
        public static readonly List<string> GermanCaseIndicator = new List<string> { "{d}", "{n}", "{g}", "{a}" };

        /// <summary>
        /// Lists every report placeholder, plural or not: 26 entries, 8 of them also in
        /// PluralKeysList.
        /// </summary>
        public static readonly List<string> ReportKeysList = new List<string> { FieldNameKeys.Report, FieldNameKeys.Reports, ANewReportKey, AReportKey, EachReportKey, FirstReportKey, HisReportKey, ItSReportKey, MyReportsWithArticleKey, NewReportKey, NoReportKey, OneReportKey, RelativeToTheReportKey, ReportWithArticleKey, ReportsWithArticleKey, TheReportKey, TheReportsKey, TheseReportsKey, ThisReportKey, ToAReportKey, ToTheReportsKey, YourFirstReportWithArticleKey, YourReport, YourReportWithArticleKey, YourReports, YourReportsWithArticleKey };
        /// <summary>
        /// 16 entries. The 11 that are not plural become Neutral in the German table.
        /// </summary>
        public static readonly List<string> ProjectKeysList = new List<string> { FieldNameKeys.Project, FieldNameKeys.Projects, ANewProjectKey, AProjectKey, NewProjectKey, NoProjectKey, OneProjectKey, ProjectWithArticleKey, ProjectsWithArticleKey, TheProjectKey, TheProjectsKey, TheSameProjectKey, TheseProjectsKey, ThisProjectKey, ToAProjectKey, YourProjectsWithArticleKey };
        public static readonly List<string> EmployeeKeysList = new List<string> { FieldNameKeys.Employee, FieldNameKeys.Employees, AEmployeeKey, ANewEmployeeKey, EachEmployeeKey, EmployeeWithArticleKey, EmployeesWithArticleKey, HisEmployeeKey, NewEmployeesKey, OneEmployeeKey, TheEmployeeKey, TheEmployeesKey, TheseEmployeesKey, ThisEmployeeKey, ToAEmployeeKey, ToTheEmployeesKey, YourEmployeesWithArticleKey };
        public static readonly List<string> ManagerKeysList = new List<string> { FieldNameKeys.Manager, FieldNameKeys.Managers, AManagerKey, ANewManagerKey, FromTheManagerKey, FromYourManagerKey, HisManagerKey, ManagerWithArticleKey, ManagersWithArticleKey, NoManagerKey, OneManagerKey, TheManagerKey, TheManagersKey, TheseManagersKey, ThisManagerKey, ToAManagerKey, ToTheManagersKey, ToYourManagerKey };
        /// <summary>
        /// "{TheMissionOrderKey}" and "{NoMissionOrderKey}" have no constant and appear only as
        /// literals here. They are not in PluralKeysList, so both get Masculin.
        /// </summary>
        public static readonly List<string> MissionOrderKeysList = new List<string> { FieldNameKeys.MissionOrder, FieldNameKeys.MissionOrders, OneMissionOrderKey, TheMissionOrdersKey, ThisMissionOrderKey, "{TheMissionOrderKey}", "{NoMissionOrderKey}" };
        /// <summary>
        /// Only three entries: "{Proof}" and "{TheProofKey}" get Masculin, "{Proofs}" gets Plural.
        /// </summary>
        public static readonly List<string> ProofKeysList = new List<string> { FieldNameKeys.Proof, FieldNameKeys.Proofs, TheProofKey };

        /// <summary>
        /// Membership here overrides the field's gender in the German table. It has 28 entries, and
        /// every one of them also appears in some field list. Contains compares strings exactly, so
        /// "{reports}" would not count as plural.
        /// </summary>
        public static readonly List<string> PluralKeysList = new List<string> { FieldNameKeys.Reports, FieldNameKeys.Projects, FieldNameKeys.Employees, FieldNameKeys.Managers, FieldNameKeys.MissionOrders, FieldNameKeys.Proofs, EmployeesWithArticleKey, ManagersWithArticleKey, MyReportsWithArticleKey, NewEmployeesKey, ProjectsWithArticleKey, ReportsWithArticleKey, TheEmployeesKey, TheManagersKey, TheMissionOrdersKey, TheProjectsKey, TheReportsKey, TheseEmployeesKey, TheseManagersKey, TheseProjectsKey, TheseReportsKey, ToTheEmployeesKey, ToTheManagersKey, ToTheReportsKey, YourEmployeesWithArticleKey, YourProjectsWithArticleKey, YourReports, YourReportsWithArticleKey };

        /// <summary>
        /// Must stay below the six lists: static initializers run in text order, and a list
        /// declared later would still be null here, making Concat throw. Concat keeps order and
        /// duplicates, giving 26+16+17+18+7+3 = 87 entries, all distinct.
        /// </summary>
        public static readonly List<string> KeysList = ReportKeysList.Concat(ProjectKeysList).Concat(EmployeeKeysList).Concat(ManagerKeysList)
            .Concat(MissionOrderKeysList).Concat(ProofKeysList).ToList();

        /// <summary>
        /// German gender of each placeholder: reports are feminine, projects neutral, the others masculine, plurals plural.
        /// </summary>
        public static readonly Dictionary<string, LocalizedKeyGenderEnum> LocalizedKeyGenderDE = BuildLocalizedKeyGenderDE();

        /// <summary>
        /// Runs at type initialization, after every list above it is built. It fills the table with
        /// the indexer rather than Add, so a key in two field lists would not throw; the later loop
        /// would win.
        /// </summary>
        private static Dictionary<string, LocalizedKeyGenderEnum> BuildLocalizedKeyGenderDE()
        {
            var genders = new Dictionary<string, LocalizedKeyGenderEnum>();
            // Example: "{TheReportsKey}" is in PluralKeysList and maps to Plural, while
            // "{TheReportKey}" is not and maps to Feminin.
            foreach (var key in ReportKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Feminin;
            // Example: "{TheSameProjectKey}" maps to Neutral and "{TheseProjectsKey}" to Plural.
            foreach (var key in ProjectKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Neutral;
            // The employee, manager, mission-order and proof loops all fall back to Masculin. Only
            // reports and projects have their own gender.
            foreach (var key in EmployeeKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Masculin;
            foreach (var key in ManagerKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Masculin;
            foreach (var key in MissionOrderKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Masculin;
            foreach (var key in ProofKeysList)
                genders[key] = PluralKeysList.Contains(key) ? LocalizedKeyGenderEnum.Plural : LocalizedKeyGenderEnum.Masculin;
            // Ends with 87 keys: 28 Plural, 18 Feminin, 11 Neutral and 30 Masculin. A placeholder
            // in none of the lists has no entry, so a lookup by indexer would throw
            // KeyNotFoundException.
            return genders;
        }
    }
}
