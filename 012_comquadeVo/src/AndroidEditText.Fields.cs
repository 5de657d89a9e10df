using Android.Widget;
using Bratera.Mobile;

namespace com.quadeVo
{
    /// <summary>
    /// The native views the text box wraps and its state.
    /// </summary>
    partial class AndroidEditText : ITextBox
    {
        EditText nativeBox;
        TableRow view;
        LinearLayout linearLayout;
        bool isReadOnlyItem;
        bool isFromSettingFragment;

        public bool IsFocused { get; private set; }

        public TextBoxValidity TextBoxValidity { get; private set; }
    }
}
