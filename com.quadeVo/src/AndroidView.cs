/*
 * Wraps an Android native view behind the cross-platform IView interface and converts it on
 * request into richer wrappers for text, edit boxes, radio-group checkboxes, spinners, view groups
 * and date pickers. Each IsX check tests the native widget type, and the matching ParseToX casts
 * with as and builds the wrapper. Callers should run the check first, because a wrong type leaves
 * the cast null. Tags are exposed as strings.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using com.quadevo;
using Bratera.Mobile;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;
using Android.Runtime;
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace com.quadeVo
{
    public class AndroidView : IView
    {
        readonly View nativeView;

        public AndroidView(View view)
        {
            nativeView = view;
            // Re-stores the tag in its string form so Tag later reads back the same text; a null
            // tag stays null.
            nativeView.Tag = view.Tag?.ToString();
        }

        /// <summary>
        /// Set only by the second constructor; IsIDatePicker and ParseToIDatePicker depend on it.
        /// </summary>
        Activity context;

        public AndroidView(View view, Activity context) : this(view)
        {
            this.context = context;
        }

        public View View
        {
            get => nativeView;
        }

        public string Tag
        {
            get => nativeView.Tag?.ToString();
            set => nativeView.Tag = value;
        }

        public IDisposable Parent => nativeView.Parent;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the native view only on the explicit Dispose path, not when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && nativeView != null)
                nativeView.Dispose();
        }

        public void SetBackgroundTransparent()
        {
            nativeView.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
        }

        public string GetTag(int key)
        {
            return nativeView.GetTag(key)?.ToString();
        }

        void IView.SetTag(int key, string value)
        {
            nativeView.SetTag(key, value);
        }

        #region Conversion Tool

        public bool IsITextBlock()
        {
            return nativeView is TextView;
        }

        /// <summary>
        /// The parent is passed as a LinearLayout, or null when the text view sits in another kind
        /// of layout.
        /// </summary>
        public ITextBLock ParseToITextBlock()
        {
            TextView androidTextView = nativeView as TextView;
            LinearLayout layout = androidTextView.Parent as LinearLayout;
            return new AndroidTextView(androidTextView, layout);
        }

        public bool IsITextBox()
        {
            return nativeView is EditText;
        }

        public ITextBox ParseToITextBox()
        {
            return new AndroidEditText(nativeView as EditText);
        }

        public bool IsICheckBox()
        {
            return nativeView is RadioGroup;
        }

        /// <summary>
        /// Expects the RadioGroup to hold at least two children, whose IDs identify the two
        /// choices.
        /// </summary>
        public ICheckBox ParseToICheckBox()
        {
            RadioGroup radioGroup = nativeView as RadioGroup;
            View button1 = radioGroup.GetChildAt(0);
            View button2 = radioGroup.GetChildAt(1);

            return new AndroidCheckBox(radioGroup, button1.Id, button2.Id);
        }

        bool IView.IsISpinner<T>()
        {
            return nativeView is Android.Widget.Spinner;
        }

        /// <summary>
        /// Returns this when the instance already implements ISpinner&lt;T&gt;. Otherwise it
        /// rebuilds a wrapper from the spinner's adapter, which must be a
        /// CustomAdapterSpinner&lt;T&gt; of the same T.
        /// </summary>
        public ISpinner<T> ParseToISpinner<T>() where T : class, IWithName
        {
            ISpinner<T> spinner = this as ISpinner<T>;
            if (spinner == null)
            {
                Android.Widget.Spinner nativeSpinner = nativeView as Android.Widget.Spinner;
                var adapter = nativeSpinner.Adapter as CustomAdapterSpinner<T>;

                spinner = new AndroidSpinner<T>(adapter.Items, nativeSpinner, adapter.IsDisabled, adapter.Context);
            }
            return spinner;
        }

        public bool IsIViewGroup()
        {
            return nativeView is ViewGroup;
        }

        public IViewGroup ParseToIViewGroup()
        {
            return new AndroidViewGroup(nativeView as ViewGroup);
        }

        /// <summary>
        /// An EditText also passes IsITextBox, so which wrapper a caller gets depends on the check
        /// it makes first.
        /// </summary>
        public bool IsIDatePicker()
        {
            return nativeView is EditText && context != null;
        }

        /// <summary>
        /// The Activity comes from the two-argument constructor.
        /// </summary>
        public IDatePicker ParseToIDatePicker()
        {
            return new AndroidDatePicker(nativeView as EditText, context);
        }

        #endregion

        public void RemoveFromParent()
        {
            this.nativeView.RemoveFromParent();
        }
    }
}
