/*
 * Holds one process-wide send handle to the kitchen adapter message queue and posts table events
 * to it as XML messages. GetInstance creates the handle lazily under a shared lock. A settings
 * change replaces the handle under the same lock, but only once one has been created, so the next
 * caller gets a handle opened with the freshly read queue name. Each public send method fixes the
 * command type and hands its parameter struct to SendCommand, which logs and rethrows any failure.
 */
using System;
using System.Messaging;
using System.Reflection;
using Renrotec.Common.Utils;
using log4net;
using Renrotec.QSRLibrary.Data;

namespace Renrotec.GuestEngine.QSRAdapter
{
    public class QsrQueue
    {
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly MessageQueue queue;
     
        private static readonly object access = new object();
        private static QsrQueue instance;

        public static QsrQueue GetInstance()
        {
            lock (access)
            {
                if (instance == null)
                {
                    instance = new QsrQueue();
                }

                return instance;
            }
        }

        /// <summary>
        /// Subscribes when the type is first used, before any instance exists, so every later
        /// settings change reaches the handler.
        /// </summary>
        static QsrQueue()
        {
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

         static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            lock (access)
            {
                if (instance != null)
                {
                    Log.InfoFormat("SystemSettings Change Handler:  Refreshing QsrQueue Instance");
                    instance = new QsrQueue();
                }
            }
        }

        private QsrQueue()
        {
            try
            {
                string queueName = ConfigUtility.ReadQSRKitchenAdapterQueueName();

                // Only names starting with a dot, a local-machine path, are checked and created
                // here as non-transactional queues; other names are opened as given.
                if (queueName.StartsWith(@"."))
                {
                    if (!MessageQueue.Exists(queueName))
                    {
                        queue = MessageQueue.Create(queueName, false);
                    }
                }

                // Recoverable messages are written to disk and survive a queue service restart
                // (set on each message: Mono has no DefaultPropertiesToSend).
                queue = new MessageQueue(queueName, QueueAccessMode.Send)
                    {
                        MessageReadPropertyFilter = {Recoverable = true}
                    };
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void SendTableOpened(TableOpenParam param)
        {
            SendCommand(param, CommandType.TableOpened);
        }

        public void SendTableCheckPaid(TableCheckPaidParam param)
        {
            SendCommand(param, CommandType.TableCheckPaid);
        }

        public void SendTableDirtied(TableDirtyParam param)
        {
            SendCommand(param, CommandType.TableDirtied);
        }

        public void SendTableCleared(TableClearParam param)
        {
            SendCommand(param, CommandType.TableCleared);
        }

        private void SendCommand<T>(T param, CommandType command)
        {
            try
            {
                // Label carries the command name and BodyType its enum value, so TableOpened gives
                // label "TableOpened" and BodyType 6. The formatter is built for T, so the body is
                // written as XML of that struct.
                var message = new Message
                    {
                        Recoverable = true,
                        Formatter = new XmlMessageFormatter(new[] {typeof (T)}),
                        Label = command.ToString(),
                        BodyType = (int)command,
                        Body = param
                    };

                queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}
