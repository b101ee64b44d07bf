/*
 * Holds fixed request parts. MercuryRequest keeps the merchant and operator ids plus a shared
 * memo, and MercuryVX805DeviceInitialization returns and logs the secure device setup request.
 */
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using CyvoFen.Toolbox;
using System.Collections.Generic;

namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    internal class MercuryRequest
    {
        private readonly string _merchantId;
        private readonly string _operatorId;

        public MercuryRequest(string merchantId, string operatorId)
        {
            _merchantId = merchantId;
            _operatorId = operatorId;
        }

        public string MerchantId
        {
            get { return _merchantId; }
        }

        /// <summary>
        /// When TransmitTestOperatorIdToMercury is on, every read returns "test" instead, though
        /// the stored id never changes.
        /// </summary>
        public string OperatorId
        {
            get
            {
                if(ApplicationSettings.TransmitTestOperatorIdToMercury)
                    return "test";

                return _operatorId;
            }
        }

        /// <summary>
        /// Built once when the type is first used, appending the assembly version.
        /// </summary>
        public static string Memo = "GARNOVO CyvoFen Order Entry " + Utility.GetAssemblyVersion();
    }

    internal class MercuryVX805DeviceInitialization
    {
        public Dictionary<string, object> Setup()
        {
            var requestDict = new Dictionary<string, object>
            {
                {"TranType", "Setup"},
                {"TranCode", "SecureDeviceInit"},
                {"PadType", "VX805"},
                {"SecureDevice", "VX805XPI_MERCURY_E2E"},
            };

            Logging.WriteLogRequestData(requestDict);

            return requestDict;
        }
    }
}
