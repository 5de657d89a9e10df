using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace com.quadeVo
{
    /// <summary>
    /// The items, the native spinner and the activity the spinner wraps.
    /// </summary>
    public partial class AndroidSpinner<T>
    {
        List<T> list;
        Spinner nativeSpinner;
        bool isDisabled;
        Activity context;

        public bool IsSpinnerTriggred { get; set; }
    }
}
