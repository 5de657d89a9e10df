using Android.App;
using Android.Widget;
using Java.Util;

namespace com.quadeVo
{
    /// <summary>
    /// The text field showing the date, the activity that opens the dialog and the earliest date.
    /// </summary>
    partial class AndroidDatePicker
    {
        EditText editextForDatePicker;
        Activity context;
        Calendar minDate;
    }
}
