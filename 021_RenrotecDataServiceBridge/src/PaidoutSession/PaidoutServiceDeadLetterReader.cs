/*
 * Reads the MSMQ property of the current incoming message and writes one fatal log line naming the
 * first cause that matches. The paidout command itself is never forwarded or stored.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Renrotec.DataService.ServiceBus.Data.Paidout;
using log4net;

namespace Renrotec.DataService.Bridge.PaidoutSession
{
    /// <summary>
    /// One instance per call. Only logs why the message reached the dead-letter queue.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall,
 Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class PaidoutServiceDeadLetterReader : IPaidoutService
    {
        #region private members

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region IPaidoutService Members

        public void Handle(PaidoutDataCommand cmd)
        {
            // The as-cast yields null when the property is absent or of another type, and then
            // nothing is logged.
            var messageProperty = OperationContext.Current.IncomingMessageProperties["MsmqMessageProperty"] as MsmqMessageProperty;
            if (messageProperty != null)
            {
                // This test runs first, so a message moved 25 or more times is reported as over
                // the retry count even when its delivery is also in doubt; one moved 24 times
                // falls through.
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

                // Any other status or failure combination ends up here.
                Log.FatalFormat("Unknown error.");
            }
        }

        #endregion
    }

}
