/*
 * Android renderer for XamlForms.PasswordEntry. On attach it sets a custom font, a left password
 * icon through MyEntryRenderWithIcon, and shared long-click and drag listeners. On focus it clears
 * the hint, disables the long-click listener and requests the soft keyboard 100 ms later. On blur
 * it restores the long-click listener and the placeholder, and notifies the element.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NoteDeFraisPortable.Model;
using com.quadevo.bratera.Utils;

[assembly: ExportRenderer(typeof(XamlForms.PasswordEntry), typeof(com.quadeVo.MyEntryPasswordRenderer))]
namespace com.quadeVo
{
    class MyEntryPasswordRenderer : MyEntryRenderWithIcon
    {
        /// <summary>
        /// Ensures the FocusChange handler is added once per renderer, even though OnElementChanged
        /// can run again for a new element.
        /// </summary>
        bool _initialized;
        public MyEntryPasswordRenderer(Context context) : base(context)
        {
        }
        /// <summary>
        /// Android password field whose hint disappears on focus and reappears when focus is lost
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {           
                Control.SetOnLongClickListener(EntryLongClickListener.EntryLongClickListenerInstance.Value);
                Control.SetOnDragListener(EntryOnDragListener.EntryDragListenerInstance.Value);
                Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");
                SetLeftDrawable(Control, Resource.Drawable.password_form_placeholder_icon);
                if (!_initialized)
                {
                    // VerifyFocus runs first and may set the localized password hint. On blur, the
                    // hint is then overwritten with Element.Placeholder whenever Element is
                    // present.
                    Control.FocusChange += (a, b) => {
                        VerifyFocus(Control);
                        // android bug, NPE when losing focus
                        if (!Control.HasFocus && Element != null)
                        {
                            ((XamlForms.PasswordEntry)Element).FireAndroidUnFocused();
                            Control.Hint = Element.Placeholder;
                        }
                    };
                    _initialized = true; //reuse
                }
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // The typeface is recreated from the asset on every element property change, not only
            // on placeholder changes.
            Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");
            if (Element != null && e.PropertyName == Entry.PlaceholderProperty.PropertyName)
            {
                Control.Hint = Element.Placeholder;
            }

        }
        /// <summary>
        /// The keyboard request is queued on a thread-pool thread that sleeps 100 ms. The call is
        /// then marshalled back to the main thread, because InputMethodManager must be used there.
        /// </summary>
        void VerifyFocus(FormsEditText control)
        {
            if (control.HasFocus)
            {
                Control.SetOnLongClickListener(null);
                control.Hint = "";

                ThreadPool.QueueUserWorkItem((s) =>
                {
                    System.Threading.Thread.Sleep(100);
                    Device.BeginInvokeOnMainThread(()=>
                    {
                        InputMethodManager imm = (InputMethodManager)((Android.Content.Context)ViewModel.Current.Device.ApplicationContext).GetSystemService(Context.InputMethodService);
                        imm.ShowSoftInput(Control, ShowFlags.Implicit);
                    });
                });
            }
            else
            {
                Control.SetOnLongClickListener(EntryLongClickListener.EntryLongClickListenerInstance.Value);
                ResetPlaceHolderIfEmpty(control);
            }
        }
        /// <summary>
        /// Hard reset of the placeholder of entry
        /// </summary>
        /// <param name="control"></param>
        public void ResetPlaceHolderIfEmpty(FormsEditText control)
        {
            // Only an empty field gets the localized password hint back. Typed text keeps whatever
            // hint was last set.
            if (Control.Text.Length == 0)
            {
                Control.Hint = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("login.form.password");
            }
        }

        /// <summary>
        /// Consumes the long-press by returning true and only requests focus, so the default
        /// long-press handling does not run. One shared instance is created lazily on first access
        /// to Value.
        /// </summary>
        class EntryLongClickListener : Java.Lang.Object, Android.Views.View.IOnLongClickListener
        {
            public bool OnLongClick(Android.Views.View v)
            {
                if (!v.HasFocus)
                {
                    v.RequestFocus();
                }
                return true;
            }
            public static readonly Lazy<EntryLongClickListener> EntryLongClickListenerInstance = new Lazy<EntryLongClickListener>(() => {
                return new EntryLongClickListener();
            });
        }
    }

    /// <summary>
    /// Base class for android renderer that add Left Icon for entry
    /// </summary>
    abstract class MyEntryRenderWithIcon : EntryRenderer
    {
        protected MyEntryRenderWithIcon(Context context) : base(context)
        {
        }
        /// <summary>
        /// This will apply the given icon to the left of the entry
        /// </summary>
        public void SetLeftDrawable(FormsEditText control, int resource)
        {
            // The icon is decoded, then scaled to 60x60 pixels with filtering. It is placed in the
            // start slot, which follows layout direction, with 12 pixels between it and the text.
            var img = Bitmap.CreateScaledBitmap(BitmapFactory.DecodeResource(Context.Resources, resource), 60, 60, true);
            control.SetCompoundDrawablesRelativeWithIntrinsicBounds(new BitmapDrawable(Context.Resources, img), null, null, null);
            control.CompoundDrawablePadding = 12;

        }
    }
}
