/*
 * Pushes a session's kitchen submit time to the schedule manager. It uses the master check's
 * SubmitToKitchenTime, or the current time when that is unset. A false result becomes an
 * InvalidOperationException with the submit-order error message.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.ScheduleManagement;

namespace Renrotec.OrderManagement.Extensions
{
    public static class ScheduleManagerExtensions
    {
        public static void UpdateScheduledOrderTime(this ScheduleManager scheduleManager, UserSession userSession)
        {
            var submitOn = userSession.MasterCheck.SubmitToKitchenTime ?? DateTime.Now;
            if (
                !scheduleManager.SetScheduledOrderTimeBySessionId(userSession.SessionId, userSession.DeviceId,
                    userSession.LocationId, submitOn))
            {
                throw new InvalidOperationException(CommonResource.webordering_submit_order_error);
            }
        }

    }
}
