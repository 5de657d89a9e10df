namespace System.Runtime.CompilerServices
{
    internal sealed partial class NullableAttribute
    {
        /// <summary>
        /// The nullability flags, one per component of the annotated type.
        /// </summary>
        public readonly byte[] NullableFlags;
    }

    internal sealed partial class NullableContextAttribute
    {
        /// <summary>
        /// The nullability flag of the annotated scope.
        /// </summary>
        public readonly byte Flag;
    }
}
