using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// Shortens a url through the TinyURL service, which answers with the short url as plain text.
    /// </summary>
    public static class TinyUrlHelper
    {
        private static readonly HttpClient Client = new HttpClient();

        public static async Task<string> GetTinyUrl(string url)
        {
            var response = await Client.GetStringAsync("https://tinyurl.com/api-create.php?url=" + Uri.EscapeDataString(url)).ConfigureAwait(false);
            return response.Trim();
        }
    }
}
