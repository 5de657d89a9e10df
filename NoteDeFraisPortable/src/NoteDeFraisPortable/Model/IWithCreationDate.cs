/*
 * Required CreationDate, which clashes with IWithNullableCreationDate's nullable CreationDate if
 * both are implemented together.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCreationDate
    {
        DateTime CreationDate { get; set; }

    }
}
