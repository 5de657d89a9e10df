/*
 * Android renderer for the Forms Editor that always clears the native background. Unless the
 * editor is bound to a virtual-cards manager, it also blocks typing and draws the text in grey.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Content;
using Android.Widget;
using Android.Graphics;
using Java.Lang;
using Android.OS;

namespace com.quadevo.bratera
{
    public class MyEditorRenderer : EditorRenderer
    {
        public MyEditorRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // This is decided from the binding context of the new element, so an editor bound
                // to anything else is treated as read-only.
                bool isVirtualCard = e.NewElement.BindingContext is XamlForms.IVirtualCardsManager;
                if (!isVirtualCard)
                {
                    // With no key listener, keyboard input no longer edits the field.
                    Control.KeyListener = null;
                }
                var nativeEditText = Control as EditText;
                nativeEditText.SetBackgroundColor(Android.Graphics.Color.Transparent);

                if (!isVirtualCard)
                {
                    nativeEditText.SetTextColor(Android.Graphics.Color.ParseColor("#5f686f"));
                }
            }
        }
    }
}
