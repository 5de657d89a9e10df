/*
 * Declares named queues of reference-type elements. Enqueue adds an element after an initial
 * visibility delay. Dequeue takes one element for a visibility timeout and returns its pop
 * receipt, message id and dequeue count as out values.
 */
using System;

namespace Bratera.Service.Common.Azure
{
    /// <summary>
    /// A storage of named queues of elements.
    /// </summary>
    public interface IQueueStorageService
    {
        /// <summary>
        /// utcNowOverride, when given, replaces the current UTC time for this call.
        /// </summary>
        TElement Dequeue<TElement>(string queueName, TimeSpan visibilityTimeout, out object popReceipt,
            out string messageId, out int dequeueCount, DateTime? utcNowOverride = null) where TElement : class;

        void Enqueue<TElement>(string queueName, TElement queueElement, TimeSpan initialVisibilityDelay,
            DateTime? utcNowOverride = null) where TElement : class;
    }
}
