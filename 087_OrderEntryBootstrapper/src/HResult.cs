/*
 * Classifies HRESULT-style status codes: zero or any positive value counts as success.
 */
namespace OrderEntryBootstrapper
{
    internal class Hresult
    {
        public static bool Succeeded(int status)
        {
            return 0 <= status;
        }
    }
}
