/*
 * Submits orders for a session and device through the session manager and returns the resulting
 * check. The Try variant turns a failed submission into a WCF fault that carries a
 * device-not-attached error, so service callers get a typed fault instead of an empty check.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using log4net;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.OrderManagement
{
    public static class OrderHelper
    {        
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static Check SubmitOrderAndUpdateMasterCheck(OrderEntryConfiguration configuration,
            ITransactionManager transactionManager, Guid sessionId, Guid deviceId, IList<OrderItem> items,
            bool broadcast)
        {
            // Gets the session manager through CreateInstance on each call and returns the check
            // from SubmitOrder unchanged.
            return SessionManager.CreateInstance().SubmitOrder(sessionId, deviceId, items, broadcast);
        }

        internal static Check TrySubmitOrderAndUpdateMasterCheck(Guid sessionId, Guid deviceId, OrderType type,
            string guestName)
        {
            Check check;
            if (!SessionManager.CreateInstance().TrySubmitOrder(sessionId, deviceId, type, guestName, out check))
            {
                // The fault detail's message names the rejected device id, and the fault reason
                // comes from the invalid-session resource text.
                throw new FaultException<RenrotecDeviceNotAttachedException>(
                    new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, deviceId)),
                    CommonResource.faultreason_InvalidSession);
            }

            return check;
        }
    }
}
