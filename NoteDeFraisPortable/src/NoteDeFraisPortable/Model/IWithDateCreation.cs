/*
 * Required creation date named DateCreation, not IWithCreationDate's CreationDate.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithDateCreation
    {
        DateTime DateCreation { get; set; }

    }
}
