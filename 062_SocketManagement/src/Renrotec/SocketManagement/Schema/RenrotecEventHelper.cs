/*
 * Builds a RenrotecEvent holding a single command sent from one device to another. The short
 * overload fills in defaults and passes them to the full overload. The full overload sets the
 * addressing fields on the event, then attaches a commands block stamped with local time and a
 * priority.
 */
using System;

namespace Renrotec.SocketManagement.Schema
{
    internal class RenrotecEventHelper
    {
        /// <summary>
        /// The private constructor leaves the static methods as the only way to use the class.
        /// </summary>
        private RenrotecEventHelper() { }

        public static RenrotecEvent CreateEvent(CommandType commandType,
                                        Guid sourceDeviceId,
                                        Guid targetDeviceId, 
                                        string sessionId, 
                                        string txtMsg)
        {
            // Defaults are empty location ids, High priority, order 0 and no binary data.
            return RenrotecEventHelper.CreateEvent(commandType, sourceDeviceId, "", targetDeviceId, "", PriorityType.High, sessionId, 0, txtMsg, null);
        }

        public static RenrotecEvent CreateEvent(CommandType commandType, Guid sourceDeviceId, string fromLocationId, 
            Guid targetDeviceId, string toLocationId, PriorityType msgPriority, 
            string sessionId, int cmdOrder, string txtData, byte[] binData)
        {
            // Device ids are stored as their default Guid string form.
            var gEvent = new RenrotecEvent
            {
                Receiver = targetDeviceId.ToString(),
                Sender = sourceDeviceId.ToString(),
                SessionId = sessionId,
                FromLocationId = fromLocationId,
                ToLocationId = toLocationId
            };

            // CreateTime comes from DateTime.Now, so it is local time, not UTC.
            var gCommands = new RenrotecEventCommands
                                {
                                    CreateTime = DateTime.Now,
                                    Priority = msgPriority,
                                    Command = new[]
                                                  {
                                                      new RenrotecEventCommandsCommand
                                                          {
                                                              // The Command array always holds one element, and
                                                              // Order is stored as text, so cmdOrder 0 becomes
                                                              // "0".
                                                              Type = commandType,
                                                              TxtData = txtData,
                                                              BinData = binData,
                                                              Order = cmdOrder.ToString()
                                                          }
                                                  }
                                };

            gEvent.Commands = gCommands;

            return gEvent;
        }
    }
}
