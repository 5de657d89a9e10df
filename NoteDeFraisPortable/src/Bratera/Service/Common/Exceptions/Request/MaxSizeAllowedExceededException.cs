/*
 * Serializable exception whose message names the file, its element ID and the byte limit, which is
 * printed as a plain number of bytes.
 */
using System;

namespace Bratera.Service.Common.Exceptions.Request
{
    [Serializable]
    public class MaxSizeAllowedExceededException : Exception
    {
        public MaxSizeAllowedExceededException(int maximumAllowedByteCount, string fileName, string elementId)
            : base($"{fileName} with ID: {elementId} exceeds the maximum allowed size of {maximumAllowedByteCount} bytes.")
        {
        }
    }
}
