/*
 * Nullable company Guid, unlike the required one in IWithCompanyId.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCompanyIdNullable
    {
        Guid? Company_Id { get; set; }

    }
}
