/*
 * Carries the identifying fields and the access token that go with a request. The constructor
 * fills every property except Invoice, which stays null until a caller sets it.
 */
using System.Reflection;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    public class RequestHeader
    {
        /// <summary>
        /// Read per instance from the version of the assembly that holds this class, formatted as
        /// dot-separated version parts.
        /// </summary>
        private readonly string INTERFACE_VERSION = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        private const string INTERFACE_NAME = "CyvofenOrderEntry";
        private const string COMPANY_NAME = "Example Vendor, Inc.";

        public string InterfaceVersion { get; set; }
        public string InterfaceName { get; set; }
        public string CompanyName { get; set; }
        public string AccessToken { get; set; }

        public string Invoice { get; set; }

        public RequestHeader(string accessToken)
        {
            InterfaceVersion = INTERFACE_VERSION;
            InterfaceName = INTERFACE_NAME;
            CompanyName = COMPANY_NAME;
            AccessToken = accessToken;
        }
    }
}
