/*
 * Provides one shared MSMQ queue, created lazily on the first GetInstance call. The constructor
 * reads the queue path from configuration. It creates a local queue (a path starting with ".")
 * when that queue does not exist, and then opens the queue for receive and admin access. A failure
 * is logged and rethrown to the caller of GetInstance.
 */
using System;
using System.Reflection;
using System.Messaging;

using Renrotec.Common;

namespace Renrotec.GuestEngine.QSRAdapter
{
	public class QSRAdapterQueue
	{
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private static QSRAdapterQueue instance;

		public static QSRAdapterQueue GetInstance()
		{
			lock (typeof(QSRAdapterQueue))
			{
				if (instance == null)
				{
					instance = new QSRAdapterQueue();
				}
				return instance;
			}
		}
		
		public MessageQueue Queue { get; private set; }

		private QSRAdapterQueue()
		{
			try
			{
				string path = ConfigUtility.ReadQSRHostessAdapterQueueName();
				if (path.StartsWith(".") && !MessageQueue.Exists(path))
				{
					Log.InfoFormat("Creating MSMQ {0}", path);
					Queue = MessageQueue.Create(path, false);
				}
				Log.InfoFormat("Opening MSMQ {0}", path);
				Queue = new MessageQueue(path, QueueAccessMode.ReceiveAndAdmin);
			}
			catch (Exception e)
			{
				Log.Error(e);
				throw;
			}
		}
	}
}
