using System;

namespace NoteDeFraisPortable.Model.Card
{
    // This interface is implemented by all backend models
    // that are mirrored with DTO
    public interface ICardBase
    {
        /// <summary>
        /// Implemented by backend models that are mirrored as DTOs, so the members here must exist
        /// on both sides.
        /// </summary>
        string CardId { get; set; }
        string Currency { get; set; }
        DateTime? CardExpirationDate { get; set; }
        /// <summary>
        /// Null means no payment configuration is linked.
        /// </summary>
        Guid? PaymentConfigsId { get; set; }
    }
}
