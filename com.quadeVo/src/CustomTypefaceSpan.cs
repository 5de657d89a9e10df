using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace com.quadeVo
{
    /// <summary>
    /// A span that draws and measures its text in the given typeface (a font loaded from the app's
    /// assets, which TypefaceSpan cannot take).
    /// </summary>
    public class CustomTypefaceSpan : MetricAffectingSpan
    {
        private readonly Typeface typeface;

        public CustomTypefaceSpan(Typeface typeface)
        {
            this.typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            ds.SetTypeface(typeface);
        }

        public override void UpdateMeasureState(TextPaint textPaint)
        {
            textPaint.SetTypeface(typeface);
        }
    }
}
