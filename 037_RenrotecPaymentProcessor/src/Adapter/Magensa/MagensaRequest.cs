/*
 * Holds the credentials and operator ID for a request, plus a static Memo string that includes the
 * assembly version.
 */
using Renrotec.Common.Utils;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    internal class MagensaRequest
    {
        #region Properties

        public RequestAuthentication Authentication
        {
            get { return _authentication; }
        }

        public string OperatorId
        {
            get
            {
                // This is checked on every read: while the setting is on, "test" is returned
                // instead of the stored ID, which stays unchanged.
                return ApplicationSettings.TransmitTestOperatorIdToMercury ? "test" : _operatorId;
            }
           
        }

        #endregion

        #region Member Variables

        private readonly RequestAuthentication _authentication;
        private readonly string _operatorId;

        #endregion

        #region Class Constructor
        public MagensaRequest (RequestAuthentication authentication, string operatorId)
        {
            _authentication = authentication;
            _operatorId = operatorId;
        }


        #endregion

        #region Public/Access Members

        /// <summary>
        /// Built once during type initialization from the assembly version. The field is public and
        /// not readonly, so any assignment changes it for all callers.
        /// </summary>
        public static string Memo = "GARNOVO CyvoFen Order Entry " + Utility.GetAssemblyVersion();


        #endregion
    }
}
