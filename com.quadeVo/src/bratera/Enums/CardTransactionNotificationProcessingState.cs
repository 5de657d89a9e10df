namespace com.quadevo.bratera.Enums;

/// <summary>
/// Outcome of processing a card transaction notification.
/// </summary>
internal enum CardTransactionNotificationProcessingState
{
    /// <summary>
    /// No effect is done: Either  not concerned by the transaction or "Don't remember"
    /// </summary>
    Ignored,

    /// <summary>
    /// Opened the camera after creating the defaut invoice (Paris)
    /// </summary>
    CameraOpened,

    /// <summary>
    /// Could not find the invoice that will be updated with the card transaction to be consumed
    /// </summary>
    InvoiceNotFound
}
