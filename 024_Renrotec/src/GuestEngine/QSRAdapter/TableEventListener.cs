/*
 * Runs one background listener that takes table events from the shared QSR adapter queue. Start
 * launches a worker thread. The worker keeps receiving messages while the shared signal flag stays
 * true. Each message label is mapped to an EventType. For TableSeated only, the body is read as
 * XML into a TableSeatParam, and OnTableSeated is raised on the worker thread. Other event types
 * are only logged. Stop clears the flag and waits for the worker to finish.
 */
using System;
using System.Reflection;
using System.Messaging;
using System.Threading;

using log4net;

using Renrotec.GuestEngine.Interfaces;

using Renrotec.QSRLibrary.Data;

namespace Renrotec.GuestEngine.QSRAdapter
{
	public class TableEventListener : ITableEventListener
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public enum EventType
		{
			Unknown,
			TableSeated,
			TableCheckPrinted,
			TableCheckPaid,
			TableDirtied,
			TableCleared
		}

		private static TableEventListener instance;

		public static TableEventListener Instance
		{
			get
			{
				lock (typeof(TableEventListener))
				{
					if (instance == null)
					{
						instance = new TableEventListener();
					}
					return instance;
				}
			}
		}

		private bool signal = true;

		private Thread thread = null;

		private TableEventListener()
		{
		}

		public void Start()
		{
			// The flag is reset so that Start works again after Stop. A new thread is created only
			// when none is held.
			signal = true;
			if (thread == null)
			{
				Log.Info("Starting WorkerLoop");
				thread = new Thread(WorkerLoop);
				// The thread runs in the background, so it does not keep the process alive on
				// exit.
				thread.IsBackground = true;
				thread.Name = "Renrotec.GuestEngine.QSRAdapter.TableEventListener";
				thread.Start();
			}
		}

		public void Stop()
		{
			Log.Info("Stopping WorkerLoop");
			signal = false;
			if (thread != null)
			{
				// The wait is capped at 120000 ms (two minutes). Receive blocks for at most 30
				// seconds, so the loop normally sees the cleared flag well within that time. The
				// reference is cleared even if the wait timed out.
				thread.Join(120000);
				thread = null;
			}
		}

		private void WorkerLoop()
		{
			Log.InfoFormat("WorkerLoop Starts.  Thread Name = {0}", thread.Name);
			try
			{
				MessageQueue queue = QSRAdapterQueue.GetInstance().Queue;
				while (signal)
				{
					try
					{
						// The 30-second timeout lets the loop recheck the signal flag. When
						// nothing arrives, the timeout surfaces as a MessageQueueException with
						// IOTimeout.
						Message message = queue.Receive(TimeSpan.FromSeconds(30));
						EventType eventType = GetEventType(message);
						if (eventType == EventType.TableSeated)
						{
							TableSeatParam? param = null;
							// A body that cannot be read drops only this message, and the loop
							// goes on.
							try
							{
								param = GetTableSeatedInfo(message);
							}
							catch (Exception e)
							{
								Log.Error("Unable to read TableSeated message body; message dropped", e);
							}
							if (param != null)
							{
								FireOnTableSeated(param.Value);
							}
						}
						else
						{
							Log.DebugFormat("Unknown/Unhandled Event Type: {0}", eventType.ToString());
						}
					}
					catch (MessageQueueException mqe)
					{
						// Only OperationCanceled and IOTimeout keep the loop running. Any other
						// queue error ends the worker.
						bool isOK = true;
						switch (mqe.MessageQueueErrorCode)
						{
							case MessageQueueErrorCode.OperationCanceled:
								Log.Debug("Operation Canceled ... thread will continue to run");
								break;
							case MessageQueueErrorCode.IOTimeout:
								// Do nothing
								break;
							default:
								Log.ErrorFormat("Error Message = {0}, Error Code = {1}", mqe.Message, mqe.MessageQueueErrorCode.ToString());
								isOK = false;
								break;
						}
						if (!isOK)
						{
							Log.Error("Main thread caught an error.  Will stop running");
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception other than a MessageQueueException lands here. It is logged and
				// rethrown, which ends the worker.
				Log.Error(e);
				throw;
			}
			Log.InfoFormat("WorkerLoop Exits.  Thread Name = {0}", thread.Name);
		}

		#region Event Handling
		private static EventType GetEventType(Message message)
		{
			try
			{
				// The label is matched without regard to case, so "tableseated" gives TableSeated.
				// A label that cannot be parsed gives Unknown.
				return (EventType) Enum.Parse(typeof(EventType), message.Label, true);
			}
			catch (Exception)
			{
				return EventType.Unknown;
			}
		}

		private static TableSeatParam GetTableSeatedInfo(Message message)
		{
			// The formatter must be set before Body is read, so the XML deserializes into
			// TableSeatParam.
			message.Formatter = new XmlMessageFormatter(new Type[] { typeof(TableSeatParam) });
			return (TableSeatParam) message.Body;
		}

		public event EventHandler<TableSeatedEventArg> OnTableSeated;

		public event EventHandler<TableClearedEventArg> OnTableCleared;

		private void FireOnTableSeated (TableSeatParam param)
		{
			// Copying the delegate to a local keeps it from changing between the null check and
			// the call.
			EventHandler<TableSeatedEventArg> handler = OnTableSeated;
			if (handler != null)
			{
				// A subscriber's exception is logged and swallowed here, so it cannot stop the
				// worker loop.
				try
				{
					Log.Debug(string.Format("Firing OnTableSeated for Table {0} with Guest Count = {1}", param.TableNumber, param.GuestCount));
					handler(this, new TableSeatedEventArg(param.TableNumber, param.GuestCount));
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
			}
		}
		#endregion
	}
}
