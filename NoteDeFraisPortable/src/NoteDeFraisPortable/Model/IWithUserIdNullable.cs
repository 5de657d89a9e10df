/*
 * Nullable User_Id Guid; IWithUserId declares the required form.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithUserIdNullable
    {
        Guid? User_Id { get; set; }

    }
}
