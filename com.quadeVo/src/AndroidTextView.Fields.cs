using Android.Widget;

namespace com.quadeVo
{
    /// <summary>
    /// The native text view and the row holding it.
    /// </summary>
    partial class AndroidTextView
    {
        TextView nativeTextView;
        LinearLayout tableRow;
    }
}
