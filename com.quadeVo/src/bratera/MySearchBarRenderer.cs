/*
 * Restyles the native Android search view behind a Forms SearchBar. The text field gets a drawable
 * background, black text and a grey hint, and the search plate becomes transparent.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace com.quadevo.bratera
{
    internal class MySearchBarRenderer : SearchBarRenderer
    {
        public MySearchBarRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            // On API levels above Marshmallow (23) only, the element's requested height is fixed
            // at 50.
            if (Build.VERSION.SdkInt > BuildVersionCodes.M) Element.HeightRequest = 50;
            var searchView = (global::Android.Views.View)Control;
            // The inner views of the platform search view are looked up at run time by their
            // framework resource names.
            int searchSrcTextId = searchView.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            var textView = searchView.FindViewById(searchSrcTextId) as EditText;
            textView.SetBackgroundResource(Resource.Drawable.shape);
            textView.SetTextColor(Android.Graphics.Color.Rgb(0, 0, 0));
            textView.SetHintTextColor(Android.Graphics.Color.Rgb(128, 128, 128));
            int search_plateId = searchView.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
            // With the plate transparent, the text field's own drawable is the only background
            // left visible.
            searchView.FindViewById(search_plateId).SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    }
}
