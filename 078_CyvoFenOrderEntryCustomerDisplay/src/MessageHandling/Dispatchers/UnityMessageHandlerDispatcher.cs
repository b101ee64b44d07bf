/*
 * Routes each incoming message to a handler chosen by its event. RegisterHandler records a handler
 * type per event, and Handle resolves that type from the Unity container on every message and
 * passes it the message and display. Events without a registered type are dropped without logging.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Unity;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling.Dispatchers
{
    public class UnityMessageHandlerDispatcher : IMessageHandlerDispatcher
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IDictionary<RenrotecEvent, Type> _handlerTypes;
        private readonly IUnityContainer _container;


        public UnityMessageHandlerDispatcher(IUnityContainer container)
        {
            _container = container;
            _handlerTypes = new Dictionary<RenrotecEvent, Type>();
        }

        public void Handle(RenrotecMessage message, ICustomerDisplay display)
        {
            if (!_handlerTypes.ContainsKey(message.Event))
            {
                return;
            }

            var messageHandlerType = _handlerTypes[message.Event];

            // RegisterHandler constrains types to IMessageHandler, so the cast holds. The
            // container supplies the handler's constructor arguments.
            var handler = (IMessageHandler)_container.Resolve(messageHandlerType);
            handler.DeserializePayloadAndDisplay(message, display);
        }



        public void RegisterHandler<T>(RenrotecEvent renrotecEvent) where T : IMessageHandler
        {
            // The first registration for an event wins. A later one is logged as a warning and
            // ignored.
            if (_handlerTypes.ContainsKey(renrotecEvent))
            {
                Log.WarnFormat("There is a handler already registered for {0}", renrotecEvent);
                return;
            }

            _handlerTypes.Add(renrotecEvent, typeof(T));
        }
    }
}
