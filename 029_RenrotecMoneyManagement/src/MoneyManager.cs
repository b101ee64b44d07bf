/*
 * Records a paid-out in the session and then forwards the same object to data services as a
 * command. The constructor rejects a null session manager, so `CapturePaidOut` can always reach
 * it. A null `paidOut` fails at the first assignment, before anything is captured.
 */
using System;
using System.Reflection;
using Renrotec.DAL.DTO.Payments;
using Renrotec.SessionManagement;
using log4net;

namespace Renrotec.MoneyManagement
{
    public class MoneyManager : IMoneyManager
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ISessionManager _sessionManager;

        #endregion

        #region Constructors and Destructors

        public MoneyManager(ISessionManager sessionManager)
        {
            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }

            _sessionManager = sessionManager;
        }

        #endregion

        #region Implemented Interfaces

        #region IMoneyManager

        public PaidOut CapturePaidOut(Guid deviceId, Guid locationId, PaidOut paidOut)
        {
            Log.DebugFormat("CapturePaidOut called");
            // The device id is stamped before capture, so both the captured and the sent object
            // carry it.
            paidOut.DeviceId = deviceId;
            var result = _sessionManager.CapturePaidOut(paidOut);
            Log.DebugFormat("Sending PaidOut to data services commandId={0}", paidOut.PaymentId);
            // This runs only after the session capture returns, so a throwing capture sends
            // nothing; the payment id doubles as the command id.
            DataServiceBus.SendCommand(paidOut, paidOut.PaymentId);
            return result;
        }

        #endregion

        #endregion
    }
}
