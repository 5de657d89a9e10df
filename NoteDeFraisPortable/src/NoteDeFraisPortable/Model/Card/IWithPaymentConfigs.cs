/*
 * Marks an identified persistent object that links to optional payment configs.
 */
using System;

namespace NoteDeFraisPortable.Model.Card
{
    public interface IWithPaymentConfigs : IWithId, IPersistentObject
    {
        Guid? PaymentConfigsId { get; set; }
    }
}
