/*
 * Shorter overloads for queue storage that forward to the full IQueueStorageService methods,
 * filling in arguments callers usually do not need.
 */
using System;

namespace Bratera.Service.Common.Azure
{
    public static class StorageServiceExtensions
    {
        public static TElement Dequeue<TElement>(
            this IQueueStorageService storageService,
            string queueName,
            TimeSpan visibilityTimeout,
            out object popReceipt,
            DateTime ? utcNowOverride = null) where TElement : class
        {
            // The two extra out values of the full overload are discarded, so only the element and
            // the pop receipt reach the caller.
            return storageService.Dequeue<TElement>(queueName, visibilityTimeout, out popReceipt, out _, out _, utcNowOverride);
        }

        public static void Enqueue<TElement>(
            this IQueueStorageService storageService,
            string queueName,
            TElement queueElement,
            DateTime ? utcNowOverride = null)
            where TElement : class
        {
            // A TimeSpan of zero is passed for the timing argument that this overload does not
            // expose.
            storageService.Enqueue(queueName, queueElement, TimeSpan.FromSeconds(0), utcNowOverride);
        }
    }
}
