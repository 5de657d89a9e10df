/*
 * Required CompanyLinkId Guid; IWithNullableCompanyLinkId declares the nullable form.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCompanyLinkId
    {
        Guid CompanyLinkId { get; set; }

    }
}
