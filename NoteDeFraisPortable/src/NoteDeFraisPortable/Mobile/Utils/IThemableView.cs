/*
 * Implemented by views that ICompanyThemeHandler registers as observers; ApplyTheme receives a
 * CompanyTheme.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public interface IThemableView
    {
        void ApplyTheme(CompanyTheme companyTheme);
    }
}
