/*
 * Required company Guid; IWithCompanyIdNullable is the form allowing none.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCompanyId
    {
        Guid Company_Id { get; set; }

    }
}
