using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    ///     This attribute is an alternative for <seealso cref="NullableAttribute"/>.
    ///     The C# compiler doesn't like it when a dependancy has a NullableAttribute on a class in a netstandard 2.0 assembly
    ///     when referenced in a Xamarin based app. This class is duplicated rather than being shared because it needs to be
    ///     recognized as an option for the compiler to find.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// A single byte applies the same nullability flag to the whole annotated type.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new[] { a };
        }

        /// <summary>
        /// One flag per type component; the array is stored as given, not copied.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }
}
