/*
 * An image button that recolors its background and, optionally, its foreground image with the
 * company theme's primary color. Attribute-based constructors read two flags from XML and theme
 * the button right away. The button registers with the shared theme handler while attached to a
 * window, so later theme changes reach it through ApplyTheme.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using com.quadevo.bratera;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using Bratera.Service.Common;

namespace ThemableViews
{
    public class ThemableImageButton : ImageButton, IThemableView
    {
        /// <summary>
        /// Off by default: the foreground image is tinted only when the XML attribute turns it on.
        /// </summary>
        private bool shouldApplyThemeOnForeground;
        /// <summary>
        /// On by default; the XML attribute can turn it off.
        /// </summary>
        private bool shouldApplyThemeOnBackground = true;

        protected ThemableImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A newly set bitmap is shown with its own colors, because any filter on the new drawable
        /// is cleared after it is installed.
        /// </summary>
        public override void SetImageBitmap(Bitmap bm)
        {
            base.SetImageBitmap(bm);
            Drawable?.ClearColorFilter();
        }

        /// <summary>
        /// No attributes are read and no theme is applied here, so the field defaults stay
        /// (background themed, foreground not).
        /// </summary>
        public ThemableImageButton(Context context) : base(context)
        {
        }

        public ThemableImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public ThemableImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(attrs);
        }

        public ThemableImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(attrs);
        }

        /// <summary>
        /// Unregistering on detach pairs with the registration on attach, so theme updates are only
        /// requested while the view is in a window.
        /// </summary>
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

        private void Initialize(IAttributeSet attrs)
        {
            // The current field values serve as defaults for attributes that are absent; Recycle
            // comes only after both reads.
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.ThemableViews_ThemableImageButton);
            shouldApplyThemeOnBackground = a.GetBoolean(Resource.Styleable.ThemableViews_ThemableImageButton_shouldApplyThemeOnBackground, shouldApplyThemeOnBackground);
            shouldApplyThemeOnForeground = a.GetBoolean(Resource.Styleable.ThemableViews_ThemableImageButton_shouldApplyThemeOnForeground, shouldApplyThemeOnForeground);
            a.Recycle();

            // The handler may be null here; a null theme makes ApplyTheme return without changes.
            ApplyTheme(ViewModel.Current.CompanyThemeHandler?.CompanyTheme);
        }

        public void ApplyTheme(CompanyTheme? companyTheme)
        {
            if (companyTheme is null)
                return;

            if (shouldApplyThemeOnForeground)
            {
                if (Drawable is { } fDrawable)
                    fDrawable.ApplyThemeOnDrawable(Context, companyTheme);
            }

            if (shouldApplyThemeOnBackground)
            {
                // This return only skips the background step, since nothing follows it.
                if (Background is not { } bDrawable)
                    return;

                bDrawable.ApplyThemeOnDrawable(Context, companyTheme);
            }
        }
    }
}
