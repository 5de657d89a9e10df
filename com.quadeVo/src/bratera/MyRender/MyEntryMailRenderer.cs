/*
 * Renders LoginEntry on Android by styling the native edit text and changing its behavior with
 * focus. OnElementChanged applies the drag listener and font on every element change but
 * subscribes the focus handler only once. VerifyFocus runs at setup and on each focus change. A
 * focused field loses its hint and long-click listener and shows the soft keyboard after a short
 * delay. An unfocused field regains the long-click listener, gets its placeholder back when empty
 * and can optionally show a left icon.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using com.quadevo.bratera.MyRender;
using com.quadevo.bratera.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;
using Stream = System.IO.Stream;
using View = Android.Views.View;
using System.Threading;
using NoteDeFraisPortable.Model;
using XamlForms;

[assembly: ExportRenderer(typeof(LoginEntry), typeof(MyEntryMailRenderer))]

namespace com.quadevo.bratera.MyRender
{
    internal class MyEntryMailRenderer : com.quadeVo.MyEntryRenderWithIcon

    {
        private bool _initialized;

        public MyEntryMailRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control == null) return;

            Control.SetOnDragListener(EntryOnDragListener.EntryDragListenerInstance.Value);
            Control.Typeface = Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");
            VerifyFocus(Control);

            // _initialized stops the FocusChange handler from being attached again on later
            // element changes. Otherwise VerifyFocus would run, and the unfocus event would be
            // raised, more than once.
            if (_initialized) return;

            Control.FocusChange += (a, b) =>
            {
                // Element is null once the renderer is detached. While it is still attached,
                // losing focus raises the entry's FireAndroidUnFocused.
                if (Element == null) return;

                VerifyFocus(Control);

                if (!Control.HasFocus && Element != null)
                    ((XamlForms.LoginEntry) Element).FireAndroidUnFocused();
            };

            _initialized = true;
        }

        private void VerifyFocus(FormsEditText control)
        {
            if (control.HasFocus)
            {
                Control.SetOnLongClickListener(null);
                control.Hint = "";

                // A pool thread waits 100 ms and then posts ShowSoftInput with the implicit flag
                // to the main thread.
                ThreadPool.QueueUserWorkItem(s =>
                {
                    Thread.Sleep(100);

                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        ((InputMethodManager) ((Context) ViewModel.Current.Device.ApplicationContext)
                                .GetSystemService(Context.InputMethodService))
                            .ShowSoftInput(Control, ShowFlags.Implicit));
                });
            }
            else
            {
                Control.SetOnLongClickListener(EntryLongClickListener.EntryLongClickListenerInstance.Value);

                ResetPlaceHolderIfEmpty(control);
                if (((LoginEntry) Element).ShouldShowDrawable)
                    SetLeftDrawable(control, Resource.Drawable.ic_login_mail);
            }
        }

        public void ResetPlaceHolderIfEmpty(FormsEditText control)
        {
            // Only an empty field gets a hint. The hint uses the entry's PlaceHolder as a
            // localization key, or login.form.mail when PlaceHolder is null.
            if (Control.Text.Length == 0)
            {
                if (((LoginEntry) Element).PlaceHolder != null)
                    Control.Hint = ViewModel.Current.Localization
                        .GetLocalizedString(((LoginEntry) Element).PlaceHolder);
                else
                    Control.Hint = ViewModel.Current.Localization
                        .GetLocalizedString("login.form.mail");
            }
        }

        private class EntryLongClickListener : Object, View.IOnLongClickListener
        {
            /// <summary>
            /// A long press requests focus only when the view lacks it, and always consumes the
            /// event so no default long-click action runs.
            /// </summary>
            public bool OnLongClick(View v)
            {
                if (!v.HasFocus) v.RequestFocus();

                return true;
            }

            public static readonly System.Lazy<EntryLongClickListener> EntryLongClickListenerInstance =
                new System.Lazy<EntryLongClickListener>(() => new EntryLongClickListener());
        }
    }
}
