/*
 * Pairs a request header with an operator identifier; the operator value can be swapped for a
 * fixed test value by an application setting.
 */
using System;
using System.Linq;
using Renrotec.Common.Utils;

namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    class HeartlandRequest
    {
        private readonly RequestHeader _header;
        private readonly string _operatorId;
        public static string Memo = String.Concat("GARNOVO CyvoFen Order Entry ",Utility.GetAssemblyVersion());

        public HeartlandRequest(RequestHeader header, string operatorId)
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
                // When the setting is on, the getter returns the literal "test" whatever operator
                // id was passed to the constructor.
                if (ApplicationSettings.TransmitTestOperatorIdToMercury)
                    return "test";
                return _operatorId;
            }
        }

    }
}
