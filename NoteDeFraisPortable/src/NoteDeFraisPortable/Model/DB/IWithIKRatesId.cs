/*
 * Nullable IKRates_Id Guid reference, which an implementing object may leave unset.
 */
using System;

namespace NoteDeFraisPortable.Model.DB
{
    public interface IWithIKRatesId
    {
        Guid? IKRates_Id { get; set; }

    }
}
