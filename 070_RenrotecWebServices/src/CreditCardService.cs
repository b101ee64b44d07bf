/*
 * WCF service for a user session's card on file. One service instance, holding one credit card
 * manager and one session manager, serves every call. Each operation logs, validates the device
 * and then works through those managers. The three obsolete operations work on the card kept on
 * the session. The vault operations return copies with the card number cleared, and the vault
 * lookup reads the session's card and checks it against the query.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Card on file for a user session: kept on the session (obsolete operations) or in the credit
    /// card vault through the credit card manager.
    /// </summary>
    [PerformanceCounters("Renrotec.WebServices.CreditCardService", "RENROTEC Credit Card web service API")]
    [LogUnhandledExceptions]
    [SaveOperationContextInSynchronizationContext]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CreditCardService : ICreditCardService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ICreditCardManager _creditCardManager;
        /// <summary>
        /// Both managers are created once in the constructor and shared by all calls, because the
        /// service runs as a single instance.
        /// </summary>
        private readonly ISessionManager _sessionManager;

        public CreditCardService()
        {
            _creditCardManager = CreditCardManager.CreateInstance();
            _sessionManager = SessionManager.CreateInstance();
        }

        [Obsolete]
        public CreditCardFile CreateCreditCardFileOnUserSession(Guid sessionId, Guid deviceId, PaymentCard creditCard)
        {
            Log.DebugFormat("CreateCreditCardFileOnUserSession called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            // Every operation validates the device first, before any session or card is touched.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _creditCardManager.CreateCreditCardFileOnUserSession(sessionId, deviceId, creditCard);
        }

        /// <summary>
        /// The session's card on file, or a new empty file when the session holds none.
        /// </summary>
        [Obsolete]
        public CreditCardFile RetrieveCreditCardFileFromUserSession(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("RetrieveCreditCardFileFromUserSession called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            // A missing session and a session without a card both end in an empty file from
            // CreditCardFile.Create, not null.
            var us = _sessionManager.GetUserSession(sessionId);
            return us != null && us.CardOnFile != null ? us.CardOnFile : CreditCardFile.Create();
        }

        [Obsolete]
        public bool RemoveCreditCardFromUserSession(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("RemoveCreditCardFromUserSession called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var us = _sessionManager.GetUserSession(sessionId);
            // Nothing to remove counts as success, and the manager is not called.
            if (us == null || us.CardOnFile == null)
            {
                return true;
            }

            // Only reached when the session holds a card. The manager's answer is returned as it
            // is.
            return _creditCardManager.RemoveCreditCardFromUserSession(sessionId, deviceId);
        }

        public CreditCardFile SaveCreditCardFileToVault(Guid sessionId, Guid deviceId, PaymentCard creditCard)
        {
            Log.DebugFormat("SaveCreditCardFileToVault called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            // The caller gets the saved file without its card number.
            return WithoutCardNumber(_creditCardManager.SaveCreditCardFileToVault(sessionId, deviceId, creditCard));
        }

        /// <summary>
        /// The session's card on file when it is the one the query names (payer id and span), or
        /// null.
        /// </summary>
        public CreditCardFile RetrieveCreditCardFileFromVault(Guid sessionId, Guid deviceId, CreditCardFileQuerySpec querySpec)
        {
            Log.DebugFormat("RetrieveCreditCardFileFromVault called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            // Reads the card held on the session itself rather than going through the credit card
            // manager.
            var us = _sessionManager.GetUserSession(sessionId);
            // Returns null when the session is missing, holds no card, or the query fails
            // CreditCardFileQuerySpec.IsValid.
            if (us == null || us.CardOnFile == null || !CreditCardFileQuerySpec.IsValid(querySpec))
            {
                return null;
            }

            var file = us.CardOnFile;
            // Both payer id and span must match. A file with the right payer but another span
            // gives null, and a file matching both comes back as a copy with no card number.
            return file.PayerId == querySpec.PayerId && file.Span == querySpec.Span ? WithoutCardNumber(file) : null;
        }

        public bool RemoveCreditCardFromVault(Guid sessionId, Guid deviceId, CreditCardFileQuerySpec querySpec)
        {
            Log.DebugFormat("RemoveCreditCardFromVault called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return _creditCardManager.RemoveCreditCardFromVault(sessionId, deviceId, querySpec);
        }

        /// <summary>
        /// Used by the vault operations so their results never carry the card number. A null file
        /// gives null.
        /// </summary>
        private static CreditCardFile WithoutCardNumber(CreditCardFile file)
        {
            if (file == null)
            {
                return null;
            }

            // The number is cleared on the object that Copy returns rather than on the file passed
            // in, so the session's own card keeps its number.
            var copy = file.Copy();
            copy.CardNumber = null;
            return copy;
        }
    }
}
