/*
 * Caches values by string key without expiry, spreading keys over eight dictionaries so that each
 * lock covers only one shard. GetOrAdd and Remove both find the shard through GetSubCache and lock
 * it. The factory therefore runs under that shard's lock. A null result is returned but not
 * stored, so the factory runs again on the next call. Remove disposes a cached disposable value
 * before dropping it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Helpers
{
    public class SimpleCache                    //Not expirable, Performant cache
    {
        public object GetOrAdd(string cacheKey, Func<object> addMethod)
        {
            var dictorStr = GetSubCache(cacheKey);

            object cachedValue;
            lock (dictorStr)
            {

                if (!dictorStr.TryGetValue(cacheKey, out cachedValue))  
                {
                    cachedValue = addMethod();    

                    if (cachedValue != null)
                        dictorStr[cacheKey] = cachedValue;
                }
            }

            return cachedValue;
        }

        Dictionary<string, object> GetSubCache(string cacheKey)
        {
            // The same key always lands in the same shard: a hash of -13 becomes 13, and 13 % 8 =
            // 5.
            var index = Math.Abs(cacheKey.GetHashCode()) % 8;           //All is done to limit the performance cost of dictionnary. Benchmark show a performance gain
            var dictorStr = cachedValues[index];                        

            return dictorStr;
        }


        public void Remove(string cacheKey)
        {
            var dictorStr = GetSubCache(cacheKey);

            lock (dictorStr)
            {
                if (dictorStr.TryGetValue(cacheKey, out var cachedValue))
                {
                    if (cachedValue is IDisposable disposable)
                        disposable.Dispose();

                    dictorStr.Remove(cacheKey);
                }
            }
        }


        readonly Dictionary<string, object>[] cachedValues = Enumerable.Range(0, 8).Select(i => new Dictionary<string, object>()).ToArray();    //8 entries by default, to improve perf
    }
}
