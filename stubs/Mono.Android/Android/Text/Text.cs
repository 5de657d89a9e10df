// Stand-in for Mono.Android (not on this host): Android.Text, text with spans (kept as plain text;
// spans are recorded, nothing is styled) and the text-change events.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public partial class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;

        public SpannableString(string source)
        {
            // A null source gives empty text here, whereas Android's SpannableString fails on
            // null.
            text = source ?? "";
        }

        public int Length()
        {
            return text.Length;
        }

        /// <summary>
        /// The span is dropped and its range is never checked, unlike Android, which stores the
        /// span and throws IndexOutOfBoundsException for a range outside the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
        }

        public override string ToString()
        {
            return text;
        }
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }

        public int Start { get; private set; }

        public int BeforeCount { get; private set; }

        public int AfterCount { get; private set; }
    }

    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; private set; }
    }

    public partial interface IEditable
    {
    }
}

namespace Android.Text.Style
{
    public partial class TypefaceSpan : Java.Lang.Object
    {
        public TypefaceSpan(string family)
        {
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextFlagNoSuggestions = 524288,
    }
}

namespace Android.Text
{
    public partial class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;

        public SpannableStringBuilder(string text)
        {
            this.text = text ?? "";
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
        }

        public override string ToString()
        {
            return text;
        }
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
        InclusiveInclusive = 18,
    }

    public partial class TextPaint : Android.Graphics.Paint
    {
    }

    public partial class Layout : Java.Lang.Object
    {
        public int GetLineTop(int line)
        {
            // Every line gives 0 here, not its top position as on Android, since no text is laid
            // out.
            return 0;
        }
    }

    public static partial class TextUtils
    {
        public static bool IsEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }
    }
}

namespace Android.Text.Style
{
    public partial class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
        }
    }

    public partial class RelativeSizeSpan : Java.Lang.Object
    {
        public RelativeSizeSpan(float proportion)
        {
        }
    }
}

namespace Android.Text.Style
{
    public partial class UnderlineSpan : Java.Lang.Object
    {
    }

    public abstract partial class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(Android.Text.TextPaint tp);
    }

    public abstract partial class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(Android.Text.TextPaint textPaint);
    }
}
