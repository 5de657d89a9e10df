/*
 * A WebClient that applies a fixed timeout and keep-alive choice to every request it creates, by
 * overriding GetWebRequest.
 */
using System;
using System.Net;

namespace NoteDeFraisPortable.WebService.Clients
{
    public class WebClientWithTimeout : WebClient
    {
        private readonly int timeoutInMilliseconds;
        private readonly bool keepAlive;

        public WebClientWithTimeout(TimeSpan timeout, bool keepAlive)
        {
            // The cast truncates fractional milliseconds, so a timeout of 1.9 ms becomes 1.
            timeoutInMilliseconds = (int)timeout.TotalMilliseconds;
            this.keepAlive = keepAlive;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            // KeepAlive exists only on HttpWebRequest, so requests of other kinds get the timeout
            // alone.
            if (request != null)
            {
                request.Timeout = timeoutInMilliseconds;
                if (request is HttpWebRequest httpWebRequest)
                {
                    httpWebRequest.KeepAlive = keepAlive;
                }
            }
            return request;
        }
    }
}
