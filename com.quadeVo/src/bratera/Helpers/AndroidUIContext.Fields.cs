/*
 * Adds to AndroidUIContext a settable project text box and a get-only factory for new text boxes.
 */
using System;
using Bratera.Mobile;

namespace com.quadevo.bratera.Helpers
{
    public partial class AndroidUIContext
    {
        public ITextBox EditTextProject { get; set; }

        public Func<ITextBox> GetNewITextBox { get; }
    }
}
