using System;

namespace Bratera.Service.Common.Exceptions
{
    /// <summary>
    /// What was asked for does not exist.
    /// </summary>
    public class NotFoundException : BrateraException
    {
    }

    /// <summary>
    /// What was to be created exists already.
    /// </summary>
    public class AlreadyExistsException : BrateraException
    {
    }

    /// <summary>
    /// The request is malformed.
    /// </summary>
    public class BadRequestException : BrateraException
    {
    }
}
