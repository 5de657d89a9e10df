using Android.Widget;

namespace com.quadevo
{
    /// <summary>
    /// The native radio group, the ids of its yes, no and undefined choices, and the row holding it.
    /// </summary>
    partial class AndroidCheckBox
    {
        RadioGroup nativeRadioGroup;
        int choiceYesId;
        int choiceNoId;
        int? choiceUndefinedId;
        RelativeLayout nativeView;
    }
}
