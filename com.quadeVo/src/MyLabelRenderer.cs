/*
 * Underlines the whole text of each label it renders, once, when the Forms element is attached.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Java.Lang;
using Xamarin.Forms;

namespace com.quadevo
{
    class MyLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
		public MyLabelRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			var mlabel = Control;
			using (SpannableString content = new SpannableString(mlabel.Text))
			{
				using (UnderlineSpan span = new UnderlineSpan())
				{
					// The span runs from 0 to the text length, so every character is underlined.
					content.SetSpan(span, 0, content.Length(), 0);
					mlabel.TextFormatted = content;
				}
			}
		}
	}
}
