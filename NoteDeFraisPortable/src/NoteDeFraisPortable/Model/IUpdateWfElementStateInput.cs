/*
 * Carries an element id, read through a method rather than a property, with an operation and a
 * message.
 */
using Bratera.Service.Common;
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IUpdateWfElementStateInput
    {
        Guid GetWfElementId();

        OperationType Operation { get; set; }

        String Message { get; set; }
    }
}
