/*
 * Nullable CompanyLinkId; IWithCompanyLinkId declares the required Guid form.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithNullableCompanyLinkId
    {
        Guid? CompanyLinkId { get; set; }

    }
}
