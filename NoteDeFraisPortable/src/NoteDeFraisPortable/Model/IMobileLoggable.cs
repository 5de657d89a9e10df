/*
 * Exposes an object's logs as a sequence of string chunks.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    public interface IMobileLoggable
    {
         IEnumerable<string> GetChunkedLogs();
    }
}
