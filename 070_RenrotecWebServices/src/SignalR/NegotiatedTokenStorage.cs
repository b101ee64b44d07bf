/*
 * Reads and writes one string value under a fixed HKLM registry key, holding an authentication
 * token between runs.
 */
using Microsoft.Win32;
using System.Net.Http;

namespace Renrotec.WebServices.SignalR
{
    public static class NegotiatedTokenStorage
    {
        private static HttpClient _httpClient = new HttpClient();

        private const string Key = @"SOFTWARE\Custom Business Solutions\CyvoFen Order Entry";
        private const string Value = "CloudAuthenticationToken";

        public static string GetTokenOrNull()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(Key, false))
            {
                // A missing key gives null through key?., and a value that is not a string also
                // gives null through the as cast.
                var val = key?.GetValue(Value, null);
                return val as string;
            }
        }

        public static void SaveToken(string token)
        {
            // The key is opened writable but never created here, so it must already exist before
            // SaveToken is called.
            using (var key = Registry.LocalMachine.OpenSubKey(Key, true))
            {
                key.SetValue(Value, token);
            }
        }
    }
}
