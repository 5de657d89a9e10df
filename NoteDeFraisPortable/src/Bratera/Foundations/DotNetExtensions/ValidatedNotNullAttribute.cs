using System;

namespace Bratera.Foundations.DotNetExtensions
{
    /// <summary>
    /// Attribute to instruct the compiler not to complain the first time we pass a parameter to a "NotNull" annotation as <see cref="JetBrains.Annotations.NotNullAttribute"/>
    /// </summary>
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
