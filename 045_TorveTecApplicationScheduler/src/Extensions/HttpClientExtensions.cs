/*
 * Resets an HttpClient's default headers to a JSON Accept header plus any caller-supplied pairs,
 * so every later request sent through that client carries them.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace TorveTec.Application.Scheduler.Extensions
{
    internal static class HttpClientExtensions
    {
        public static void SetHeaders(this HttpClient httpClient, Dictionary<string, string> additionalHeaders)
        {
            // Clearing first keeps headers from an earlier call from piling up.
            httpClient.DefaultRequestHeaders.Clear();

            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            if (additionalHeaders == null)
                return;
            foreach (var item in additionalHeaders)
            {
                httpClient.DefaultRequestHeaders.Add(item.Key, item.Value);
            }
        }
    }
}
