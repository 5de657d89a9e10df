/*
 * An image view that tints its whole image with the company primary color, starting when it is
 * constructed and again on each theme change it receives while attached to a window. Once a bitmap
 * is set, theming stops for good and the image keeps its own colors.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Graphics;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using Bratera.Service.Common;

namespace ThemableViews
{
    public class ThemableImageView : ImageView, IThemableView
    {
        /// <summary>
        /// Cleared by SetImageBitmap and never set back, so bitmap images are never tinted again.
        /// </summary>
        private bool _shouldApplyTheme = true;

        protected ThemableImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            ApplyTheme(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
        }

        public override void SetImageBitmap(Bitmap bm)
        {
            // The flag is cleared before the filter is removed, so a later ApplyTheme cannot tint
            // the bitmap.
            _shouldApplyTheme = false;
            ClearColorFilter();
            base.SetImageBitmap(bm);
        }

        /// <summary>
        /// Each constructor applies the current theme right away, without reading any XML
        /// attributes.
        /// </summary>
        public ThemableImageView(Context context) : base(context)
        {
            ApplyTheme(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
        }

        public ThemableImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ApplyTheme(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
        }

        public ThemableImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            ApplyTheme(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
        }

        public ThemableImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ApplyTheme(ViewModel.Current.CompanyThemeHandler.CompanyTheme);
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);
        }

        public void ApplyTheme(CompanyTheme? companyTheme)
        {
            if (companyTheme is null || !_shouldApplyTheme)
                return;

            // SrcIn keeps each pixel's alpha and replaces its color, so the image's shape is drawn
            // in the primary color alone.
            SetColorFilter(BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(Color.ParseColor(companyTheme.PrimaryColor), BlendModeCompat.SrcIn));
        }
    }
}
