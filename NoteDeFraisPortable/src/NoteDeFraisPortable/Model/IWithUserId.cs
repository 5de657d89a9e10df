/*
 * Required, non-nullable User_Id Guid; IWithUserIdNullable allows none.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithUserId
    {
        Guid User_Id { get; set; }
    }
}
