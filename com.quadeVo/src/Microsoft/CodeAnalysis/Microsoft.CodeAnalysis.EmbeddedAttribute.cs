/*
 * Declares an empty sealed attribute class in the Microsoft.CodeAnalysis namespace.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : Attribute { }
}
