/*
 * Nullable CreationDate; IWithCreationDate declares the required DateTime form.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithNullableCreationDate
    {
        DateTime? CreationDate { get; set; }

    }
}
