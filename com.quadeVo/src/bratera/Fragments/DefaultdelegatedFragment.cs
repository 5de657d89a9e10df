/*
 * Inflates the default delegated home layout and applies fonts, theme and localized text to it
 * once. Fonts and theme are reapplied whenever the company theme changes.
 */
using Android.OS;

using Android.Views;

using Android.Widget;

using com.quadeVo;

using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace com.quadevo.bratera.Fragments
{
    public class DefaultdelegatedFragment : BaseFragment
    {
        LayoutInflater layoutInflater;

        ViewGroup rootView;

        LinearLayout layoutDelegatedHome;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent, so the root's layout_ attributes are not resolved against
            // the container.
            rootView = (ViewGroup)inflater.Inflate(Resource.Layout.default_delegated_fragment, null);
            layoutDelegatedHome = rootView.FindViewById<LinearLayout>(Resource.Id.layoutDelegatedHome);
            rootView.SetFontAndApplyTheme(Activity);
            rootView.LocalizeTextViews();
            this.layoutInflater = inflater;
            
            return rootView;
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            var root = rootView;
            // Theme changes that arrive before the view is inflated are ignored.
            if (root == null) return;

            root.SetFontAndApplyTheme(Activity);
        }
    }
}
