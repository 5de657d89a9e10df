/*
 * Turns a language code or a localization context into a localizer from LocalizationManager. A
 * context that is not already a LocContext is copied field by field into a new LocContext, so the
 * manager always gets the app's own context type.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Localization
{
	public class LocalizationManagerProvider : ILocalizerProvider
	{
		public ILocalizer GetLocalizer(string language)
		{
			return LocalizationManager.GetLocalizationManager(language);
		}

		public ILocalizer GetLocalizer(ILocalizationContext locContext)
		{
			// locContext must not be null: the cast gives null, and then reading UserLanguage
			// throws.
			var appLocContext = locContext as LocContext ??
				new LocContext(
					locContext.UserLanguage,
					locContext.ProjectFieldName,
					locContext.ProjectFieldIsMasculine,
					locContext.ReportFieldName,
					locContext.ReportFieldIsMasculine,
					locContext.EmployeeFieldName,
					locContext.EmployeeFieldIsMasculine,
					locContext.ManagerFieldName,
					locContext.ManagerFieldIsMasculine,
					locContext.MissionOrderFieldName,
					locContext.MissionOrderFieldIsMasculine,
					locContext.ProofFieldName,
					locContext.ProofFieldIsMasculine);
			return LocalizationManager.GetLocalizationManager(appLocContext);
		}
	}
}
