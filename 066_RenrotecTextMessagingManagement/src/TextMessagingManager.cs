/*
 * Wraps an injected SMS service so callers get a plain success flag: each send attempt is logged
 * at debug level, a failed result at error level, and service exceptions are logged and rethrown.
 */
using System;
using Renrotec.TextMessagingManagement.Model;
using log4net;
using System.Reflection;

namespace Renrotec.TextMessagingManagement
{
    public class TextMessagingManager
    {
        private readonly ISMSService _service;

        /// <summary>
        /// One logger for the class, shared by all instances.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TextMessagingManager(ISMSService service)
        {
            _service = service;
        }

        public void Initialize()
        {
            _service.Initialize();
        }

        public bool SendTextMessage(SendMessageRequest request)
        {
            Log.DebugFormat("SendTextMessage called: Receiver={0}, Message={1}", request.Receiver, request.Message);
            try
            {
                SendMessageResult result =_service.SendMessage(request);
                if (result.IsSuccess)
                {
                    Log.DebugFormat("SendTextMessage sent: Data={0}", result.Data);
                }
                else
                {
                    Log.ErrorFormat("SendTextMessage error: {0}", result.Data);
                }

                // A result reporting failure returns false instead of throwing; only exceptions
                // raised by the service reach the catch below.
                return result.IsSuccess;
            }
            catch (Exception e)
            {
                var message = string.Format("SendTextMessage error: {0}", e.Message);
                Log.ErrorFormat("SendTextMessage error: {0}", e.Message);
                // The new exception carries only the formatted message text, not the caught
                // exception.
                throw new Exception(message);
            }
        }
    }
}
