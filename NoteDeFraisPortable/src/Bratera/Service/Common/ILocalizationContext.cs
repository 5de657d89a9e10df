/*
 * Supplies the user language plus, for six field kinds, a custom name and a nullable
 * masculine-gender flag; ILocalizerProvider.GetLocalizer accepts it to choose a localizer.
 */
namespace Bratera.Service.Common
{
    public interface ILocalizationContext
	{
		string UserLanguage { get; }

		string ReportFieldName { get; }
		bool? ReportFieldIsMasculine { get; }

		string ProjectFieldName { get; }
		bool? ProjectFieldIsMasculine { get; }

		string EmployeeFieldName { get; }
		bool? EmployeeFieldIsMasculine { get; }

		string ManagerFieldName { get; }
		bool? ManagerFieldIsMasculine { get; }

		string MissionOrderFieldName { get; }
		bool? MissionOrderFieldIsMasculine { get; }

		string ProofFieldName { get; }
		bool? ProofFieldIsMasculine { get; }

	}

}
