/*
 * Extension helpers that swap the app's default primary color for a company theme color on
 * drawables, text views, buttons, activities and progress bars, and that choose a grey-label style
 * for dialogs. Most of the drawable helpers recolor only parts whose current color equals the
 * default primary color, which is read from resources. Views call ApplyThemeOnDrawable, which
 * sends gradient drawables, including the children of state lists, to
 * ApplyThemeOnGradientDrawable. The dialog helpers use the handler's grey-label flag to choose
 * between the default style and one fixed style resource.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System.Linq;
using Bratera.Service.Common;

namespace ThemableViews
{
    public static class ThemeExtensions
    {
        /// <summary>
        /// Resource id of the default primary color, used to spot elements that still carry it.
        /// </summary>
        private const int PrimaryColorResourceId = 2131099968;
        /// <summary>
        /// Dialog style used whenever the handler reports a grey-label context.
        /// </summary>
        private const int GreyLabelStyleResourceId = 2131886331;

        private static int GetPrimaryColor(Context? context)
        {
            // Without a context, white is the comparison color, so only white elements are treated
            // as primary.
            if (context is null) return (int)Color.White;
            return ContextCompat.GetColor(context, PrimaryColorResourceId);
        }

        public static void ApplyThemeOnDrawable(this Drawable drawable, Context context, CompanyTheme companyTheme, int strokeWidth = 0)
        {
            if (companyTheme is null) return;

            // && binds tighter than ||, so the color test applies only to ColorDrawable; every
            // bitmap or inset drawable is tinted whatever its colors.
            if (drawable is ColorDrawable { Color: var color } && color == GetPrimaryColor(context) ||
                drawable is BitmapDrawable ||
                drawable is InsetDrawable)
            {
                drawable.SetColorFilter(BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(Color.ParseColor(companyTheme.PrimaryColor), BlendModeCompat.SrcIn));
                return;
            }

            if (drawable is StateListDrawable stateListDrawable)
            {
                // Only GradientDrawable children of the state list are themed; null or other
                // children are skipped by the type test.
                var children = (stateListDrawable.GetConstantState() as DrawableContainer.DrawableContainerState)?.GetChildren();
                if (children.IsNullOrEmpty()) return;

                foreach (var child in children)
                {
                    if (child is GradientDrawable childGradientDrawable)
                        childGradientDrawable.ApplyThemeOnGradientDrawable(context, companyTheme, strokeWidth);
                }
            }
            else if (drawable is GradientDrawable gradientDrawable)
            {
                gradientDrawable.ApplyThemeOnGradientDrawable(context, companyTheme, strokeWidth);
            }
        }

        private static void ApplyThemeOnGradientDrawable(this GradientDrawable drawable, Context context, CompanyTheme companyTheme, int strokeWidth)
        {
            var primaryColor = GetPrimaryColor(context);
            // Fill colors are checked only above API level M (23); on older versions only the
            // stroke step below can run.
            if(Build.VERSION.SdkInt > BuildVersionCodes.M)
            {
                var colors = drawable.GetColors();
                // Example: if the gradient colors are {primary, white}, the whole drawable gets a
                // SrcIn filter; if they are {red, white}, the solid color is checked next.
                bool hasColorsAsPrimaryColor = !colors.IsNullOrEmpty() && colors.Contains(primaryColor);

                if (hasColorsAsPrimaryColor)
                {
                    drawable.SetColorFilter(BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(Color.ParseColor(companyTheme.PrimaryColor), BlendModeCompat.SrcIn));
                }
                else if (drawable?.Color?.DefaultColor == primaryColor)
                {
                    drawable.SetColor(Color.ParseColor(companyTheme.PrimaryColor));
                }
            }

            // A positive width always sets a stroke in the theme color, whatever the drawable's
            // current colors.
            if (strokeWidth > 0)
                drawable.SetStroke(strokeWidth, Color.ParseColor(companyTheme.PrimaryColor));
        }

        public static void ApplyThemeOnTextView(this TextView textView, Context context, CompanyTheme companyTheme)
        {
            if (companyTheme is null) return;

            // Text that is not in the default primary color keeps its color.
            if (textView.CurrentTextColor == GetPrimaryColor(context))
                textView.SetTextColor(Color.ParseColor(companyTheme.PrimaryColor));

            if (textView.Background is Drawable background)
                background.ApplyThemeOnDrawable(context, companyTheme);

            // There are four compound drawables (left, top, right, bottom), and unset ones are
            // null, so they are skipped.
            foreach (var compoundDrawable in textView.GetCompoundDrawables())
            {
                if (compoundDrawable is null) continue;
                compoundDrawable.ApplyThemeOnDrawable(context, companyTheme);
            }
        }

        public static void ApplyThemeOnEditText(this EditText editText, Context context, CompanyTheme companyTheme)
        {
            if (companyTheme is null) return;

            editText.ApplyThemeOnTextView(context, companyTheme);

            if (editText.Background is not { } background) return;
            background.ApplyThemeOnDrawable(context, companyTheme);
        }

        public static void ApplyThemeOnCompoundButton(this CompoundButton compoundButton, Context context, CompanyTheme companyTheme)
        {
            if (companyTheme is null) return;

            // The first matching state set wins: a negated StateChecked matches when unchecked
            // (gray), and the second entry matches when checked (theme color).
            var colorStates = new ColorStateList(
                new int[][]
                {
                    new int[]{ -global::Android.Resource.Attribute.StateChecked },
                    new int[]{ global::Android.Resource.Attribute.StateChecked }
                },
                new int[]
                {
                    (int)Color.Gray,
                    Color.ParseColor(companyTheme.PrimaryColor)
                });

            compoundButton.ButtonTintList = colorStates;
        }

        public static DatePickerDialog CreateDatePickerDialog(this Context context, System.EventHandler<DatePickerDialog.DateSetEventArgs> onDateSet, int year, int month, int day)
        {
            // Outside a grey-label context the dialog uses the context's own theme.
            if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext) return new DatePickerDialog(context, onDateSet, year, month, day);
            return new DatePickerDialog(context, GreyLabelStyleResourceId, onDateSet, year, month, day);
        }

        /// <summary>
        /// Same choice as the overload above, for callers that pass a listener object instead of an
        /// event handler.
        /// </summary>
        public static DatePickerDialog CreateDatePickerDialog(this Context context, DatePickerDialog.IOnDateSetListener? onDateSet, int year, int month, int day)
        {
            if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext) return new DatePickerDialog(context, onDateSet, year, month, day);
            return new DatePickerDialog(context, GreyLabelStyleResourceId, onDateSet, year, month, day);
        }

        public static AlertDialog.Builder CreateAlertDialog(this Context context)
        {
            if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext) return new AlertDialog.Builder(context);
            return new AlertDialog.Builder(context, GreyLabelStyleResourceId);
        }

        /// <summary>
        /// Returns a fresh config each call, so callers can change it without touching shared
        /// state.
        /// </summary>
        public static AlertConfig GetNewAlertConfigBasedOnCurrentTheme()
        {
            if (!ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext) return new AlertConfig();
            return new AlertConfig { AndroidStyleId = GreyLabelStyleResourceId };
        }

        public static void ApplyThemeOnActivity(this Activity activity, CompanyTheme companyTheme)
        {
            // Either step is skipped when the activity has no window or no action bar.
            activity.Window?.SetStatusBarColor(Color.ParseColor(companyTheme.PrimaryColor));
            activity.ActionBar?.SetBackgroundDrawable(new ColorDrawable(Color.ParseColor(companyTheme.PrimaryColor)));
        }

        public static void ApplyThemeOnProgressBar(this ProgressBar progressBar, CompanyTheme companyTheme)
        {
            progressBar.ProgressTintList = ColorStateList.ValueOf(Color.ParseColor(companyTheme.PrimaryColor));
        }

        /// <summary>
        /// Sets static defaults used by every Acr.UserDialogs config type listed below; outside
        /// grey-label they are reset to null, so it must be called again when the grey-label state
        /// changes.
        /// </summary>
        public static void SetUserDialogsDefaultTheme()
        {
            int? themeResource = null;
            if (ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext)
                themeResource = GreyLabelStyleResourceId;

            AlertConfig.DefaultAndroidStyleId = themeResource;
            PromptConfig.DefaultAndroidStyleId = themeResource;
            ConfirmConfig.DefaultAndroidStyleId = themeResource;
            ActionSheetConfig.DefaultAndroidStyleId = themeResource;
            DatePromptConfig.DefaultAndroidStyleId = themeResource;
            TimePromptConfig.DefaultAndroidStyleId = themeResource;
            LoginConfig.DefaultAndroidStyleId = themeResource;
        }
    }
}
