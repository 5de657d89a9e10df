/*
 * Base for fragments that follow the company theme. Each resume registers the fragment with the
 * shared theme handler and destruction unregisters it. Theme changes reach subclasses through
 * ApplyThemeOnChildrenViews.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Service.Common;

namespace com.quadevo.bratera.Fragments
{
    public abstract class BaseFragment : Fragment, IThemableView
    {
        protected abstract void ApplyThemeOnChildrenViews(CompanyTheme companyTheme);

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);
        }

        public void ApplyTheme(CompanyTheme companyTheme)
        {
            // A null theme never reaches subclasses, so their overrides can assume a theme is
            // present.
            if (companyTheme == null) return;
            ApplyThemeOnChildrenViews(companyTheme);
        }

        protected ViewGroup rs;
    }
}
