/*
 * Holds a request header and operator ID given at construction and exposes them read-only.
 * OperatorId returns "test" instead whenever the TransmitTestOperatorIdToMercury setting is on.
 * The shared Memo text appends the executing assembly version to a fixed prefix.
 */
using Renrotec.Common.Utils;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    internal class TSYSRequest
    {
        private readonly RequestHeader _header;
        private readonly string _operatorId;

        public TSYSRequest(RequestHeader header, string operatorId)
        {
            _header = header;
            _operatorId = operatorId;
        }

        public RequestHeader Header
        {
            get { return _header; }
        }

        public string OperatorId
        {
            get
            {
                if (ApplicationSettings.TransmitTestOperatorIdToMercury)
                {
                    return "test";
                }
                return _operatorId;
            }
        }

        public static string Memo = "GARNOVO CyvoFen Order Entry " + Utility.GetAssemblyVersion();
    }
}
