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

        public bool IsFocused { get; set; }

        /// <summary>
        /// Set by the VAT helper around its own text changes; the box keeps it for the helper to read.
        /// </summary>
        public bool ShouldSkipTextChangedEvent { get; set; }

        public TextBoxValidity TextBoxValidity { get; private set; }
    }
}
