/*
 * Serves the same IGuestSessionService contract, but for messages read from a dead-letter queue.
 * It never forwards them. Each handler reads the MSMQ message property of the current call and
 * logs at fatal level why the message was given up on: too many moves between queues, an in-doubt
 * delivery that timed out, or an unknown error. When the property is missing, nothing is logged.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Renrotec.DataService.ServiceBus.Data;
using log4net;

namespace Renrotec.DataService.Bridge.GuestSession
{
    /// <summary>
    /// PerCall gives each dead-letter message its own instance. No state is kept between messages.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall,
 Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class GuestSessionServiceDeadLetterReader : IGuestSessionService
    {
        #region private members

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region IGuestSessionService Members

        public void Handle(SaveUserSessionSnapshot cmd)
        {

            // The "as" cast yields null when the property is not an MsmqMessageProperty. In that
            // case the handler does nothing.
            var messageProperty = OperationContext.Current.IncomingMessageProperties["MsmqMessageProperty"] as MsmqMessageProperty; 
            if (messageProperty != null)
            {
                // A move count of 25 or more is reported as retries being exhausted. That case is
                // checked first, so a message that also timed out in doubt is logged only as
                // exceeding the retry count.
                if (messageProperty.MoveCount >= 25)
                {
                    Log.FatalFormat("Exceeded max retry count."); 
                    return;
                }

                // This check needs both conditions: the status must be in doubt and the failure
                // must be a receive timeout. Any other combination falls through to the
                // unknown-error log.
                if (messageProperty.DeliveryStatus == DeliveryStatus.InDoubt &&
                    messageProperty.DeliveryFailure == DeliveryFailure.ReceiveTimeout)
                {
                    Log.FatalFormat("Deliver status is in doubt.  Delivery timeout.");

                    return;
                }

                // None of the log lines include the command's contents, so the affected session
                // cannot be identified from this log.
                Log.FatalFormat("Unknown error.");
            }
        }

        /// <summary>
        /// The lock and unlock handlers repeat the snapshot handler's checks in the same order. Any
        /// change to the thresholds must be made in all three.
        /// </summary>
        public void Handle(LockCheckRequest cmd)
        {

            var messageProperty = OperationContext.Current.IncomingMessageProperties["MsmqMessageProperty"] as MsmqMessageProperty;
            if (messageProperty != null)
            {
                if (messageProperty.MoveCount >= 25)
                {
                    Log.FatalFormat("Exceeded max retry count.");
                    return;
                }

                if (messageProperty.DeliveryStatus == DeliveryStatus.InDoubt &&
                    messageProperty.DeliveryFailure == DeliveryFailure.ReceiveTimeout)
                {
                    Log.FatalFormat("Deliver status is in doubt.  Delivery timeout.");

                    return;
                }

                Log.FatalFormat("Unknown error.");
            }
        }

        public void Handle(UnlockCheckRequest cmd)
        {

            var messageProperty = OperationContext.Current.IncomingMessageProperties["MsmqMessageProperty"] as MsmqMessageProperty;
            if (messageProperty != null)
            {
                if (messageProperty.MoveCount >= 25)
                {
                    Log.FatalFormat("Exceeded max retry count.");
                    return;
                }

                if (messageProperty.DeliveryStatus == DeliveryStatus.InDoubt &&
                    messageProperty.DeliveryFailure == DeliveryFailure.ReceiveTimeout)
                {
                    Log.FatalFormat("Deliver status is in doubt.  Delivery timeout.");

                    return;
                }

                Log.FatalFormat("Unknown error.");
            }
        }
       
        #endregion
    }

}
