/*
 * Reads the MSMQ property of the current incoming message and writes one fatal log line naming the
 * first cause that matches. The labor command itself is never forwarded or stored.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Renrotec.DataService.ServiceBus.Data.Labor;
using log4net;

namespace Renrotec.DataService.Bridge.TimecardSession
{
    /// <summary>
    /// One instance per call. Only logs why the message reached the dead-letter queue.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall,
 Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class TimecardServiceDeadLetterReader : ITimecardService
    {
        #region private members

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region ITimecardService Members

        public void Handle(LaborDataCommand cmd)
        {
            // The as-cast yields null when the property is missing or of another type, and then
            // the method logs nothing.
            var messageProperty = OperationContext.Current.IncomingMessageProperties["MsmqMessageProperty"] as MsmqMessageProperty;
            if (messageProperty != null)
            {
                // This test runs first, so 25 or more moves are reported as over the retry count
                // even if delivery is also in doubt; 24 moves falls through.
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
