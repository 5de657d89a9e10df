using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    ///     This attribute is an alternative for <seealso cref="NullableContextAttribute"/>.
    ///     The C# compiler doesn't like it when a dependancy has a NullableAttribute on a class in a netstandard 2.0 assembly
    ///     when referenced in a Xamarin based app. This class is duplicated rather than being shared because it needs to be
    ///     recognized as an option for the compiler to find.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Default nullability flag for every member inside the annotated scope.
        /// </summary>
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}
