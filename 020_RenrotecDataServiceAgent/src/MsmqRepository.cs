using Renrotec.Common.Utils;
using log4net;
using System;
using System.Linq;
using System.Messaging;
using System.Reflection;

namespace Renrotec.DataService.Agent
{
    public static class MsmqRepository
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string QUEUE_PATH_FORMAT = @".\Private$\Renrotec.DataService.Bridge/{0}";

        public static int GetRetrySessionCount()
        {
            try
            {
                return GetMessageCount(string.Format("{0}{1}", DataServiceSettings.GuestSessionQueueName, ";retry"));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static int GetRetryCashoutCount()
        {
            try
            {
                return GetMessageCount(string.Format("{0}{1}", DataServiceSettings.CashoutSessionQueueName, ";retry"));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static int GetRetryPunchCount()
        {
            try
            {
                return GetMessageCount(string.Format("{0}{1}", DataServiceSettings.TimecardSessionQueueName, ";retry"));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public static int GetRetryPaidoutCount()
        {
            try
            {
                return GetMessageCount(string.Format("{0}{1}", DataServiceSettings.PaidoutSessionQueueName, ";retry"));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private static int GetMessageCount(string queueName)
        {
            string strQueueAddress = string.Format(QUEUE_PATH_FORMAT, queueName);

            if (!MessageQueue.Exists(strQueueAddress))
            {
                return 0;
            }

            MessageQueue queue = new MessageQueue(strQueueAddress, QueueAccessMode.Peek);
            return queue.GetAllMessages().Count();
        }
    }
}
