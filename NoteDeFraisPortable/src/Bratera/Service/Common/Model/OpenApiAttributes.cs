/*
 * Declares two marker attributes with no members: the first only on fields and properties, the
 * second anywhere.
 */
using System;

namespace Bratera.Service.Common.Model
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OpenApiIgnoreDataMemberAttribute : Attribute
    {
    }

    public class OpenApiIgnoreEnumAttribute : Attribute
    {
    }
}
