// Stand-in for Mono.Android (not on this host): what Java.Lang.Object offers the app beyond the
// peer itself: its Java class and the conversions of a Java value to .NET ones.
namespace Java.Lang
{
    public partial class Object
    {
        public Class Class
        {
            get { return new Class(GetType()); }
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static explicit operator bool(Object value)
        {
            return ((Boolean)value).Value;
        }

        // No Java array ever reaches the app on this host.
        public static explicit operator Object[](Object value)
        {
            if (value == null)
                return null;
            throw new System.InvalidCastException(value.GetType() + " is not a Java array.");
        }
    }

    public sealed partial class Boolean
    {
        internal bool Value;
    }

    public sealed partial class Integer
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Integer other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value;
        }
    }

    public sealed partial class Float
    {
        public static int Compare(float float1, float float2)
        {
            return float1.CompareTo(float2);
        }
    }
}
