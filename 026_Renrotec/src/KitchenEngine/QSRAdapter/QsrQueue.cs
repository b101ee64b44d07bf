/*
 * Sends kitchen check, course and item commands to a message queue whose name is read from
 * configuration. One shared instance is built lazily under a lock on the type. A settings change
 * clears it, so the next GetInstance call reopens the queue with the current name. Each Send
 * method wraps its object in a recoverable message with an XML formatter for that type, labels it
 * with the command name, and logs and rethrows any failure.
 */
using System;
using System.Messaging;
using System.Reflection;
using Renrotec.QSRLibrary.Data;
using Renrotec.Common.Utils;

using log4net;

namespace Renrotec.KitchenEngine.QSRAdapter
{
    public class QsrQueue
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static QsrQueue instance;
        private readonly System.Messaging.MessageQueue queue;

        /// <summary>
        /// A caller that keeps an earlier instance keeps sending through its queue after a settings
        /// change; only later GetInstance calls get the rebuilt one.
        /// </summary>
        public static QsrQueue GetInstance()
        {
            lock (typeof(QsrQueue))
            {
                if (instance == null)
                {
                    instance = new QsrQueue();
                }

                return instance;
            }
        }

        /// <summary>
        /// The static constructor runs once, before the type is first used, so the handler is
        /// registered before any instance exists.
        /// </summary>
        static QsrQueue()
        {
            //register for changes to settings with ValuesChanged Event Handler
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        // when settings change, drop the instance so the next call rebuilds it
        private static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            Log.InfoFormat("SystemSettings Change Handler:  Refreshing QsrQueue Object Instance");
            // re-read system settings. If changed
            lock (typeof(QsrQueue))
            {
                // Using the same lock as GetInstance keeps this reset from interleaving with its
                // null check and creation.
                instance = null;
            }
        }

        /// <summary>
        /// The constructor is private, so instances come only from GetInstance; the queue is opened
        /// for sending only.
        /// </summary>
        QsrQueue()
        {
            // use a setting for the private queue name used by Kitchen Engine
            string QueueName = ConfigUtility.ReadQSRKitchenAdapterQueueName();
            Log.InfoFormat("QsrQueue:  {0}", QueueName);
            this.queue = new System.Messaging.MessageQueue(QueueName, QueueAccessMode.Send);
            // Recoverable messages are written to disk, so queued commands survive a restart of
            // the queueing service (set on each message: Mono has no DefaultPropertiesToSend).
            this.queue.MessageReadPropertyFilter.Recoverable = true;
        }

        public void SendNewCheck(KitchenCheck check)
        {
            try
            {
                // The label carries the command name and BodyType a value per command, so a reader
                // can tell which command a message holds. The formatter is given KitchenCheck so
                // it can serialize the body.
                var message = new Message
                {
                    Recoverable = true,
                    Formatter = new XmlMessageFormatter(new[] { typeof(KitchenCheck) }),
                    Label = CommandType.CreateCheck.ToString(),
                    BodyType = 1,
                    Body = check
                };
                this.queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A bare throw keeps the original stack trace, so the caller still sees the
                // failure after it is logged.
                throw;
            }
        }
        public void SendNewCourse(KitchenCourse course)
        {
            try
            {
                // The message has the same shape as in SendNewCheck, with the course type, the
                // NewCourse label and its own BodyType.
                var message = new Message
                {
                    Recoverable = true,
                    Formatter = new XmlMessageFormatter(new[] { typeof(KitchenCourse) }),
                    Label = CommandType.NewCourse.ToString(),
                    BodyType = 3,
                    Body = course
                };
                this.queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void SendNewItem(KitchenItem item)
        {
            try
            {
                var message = new Message
                {
                    Recoverable = true,
                    Formatter = new XmlMessageFormatter(new[] { typeof(KitchenItem) }),
                    Label = CommandType.NewItem.ToString(),
                    Body = item,
                    BodyType = 2
                };
                this.queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void SendCloseCheck(KitchenCheck check)
        {
            try
            {
                // This uses the same body type and formatter as SendNewCheck, so only the
                // CloseCheck label and BodyType 4 set it apart from a new check.
                var message = new Message
                {
                    Recoverable = true,
                    Formatter = new XmlMessageFormatter(new[] { typeof(KitchenCheck) }),
                    Label = CommandType.CloseCheck.ToString(),
                    Body = check,
                    BodyType = 4
                };
                this.queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        public void SendCloseCourse(KitchenCourse course)
        {
            try
            {
                var message = new Message
                {
                    Recoverable = true,
                    Formatter = new XmlMessageFormatter(new[] { typeof(KitchenCourse) }),
                    Label = CommandType.CloseCourse.ToString(),
                    Body = course,
                    BodyType = 5
                };
                this.queue.Send(message);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
    }
}
