/*
 * Base event data for messages: the sending device, a location, the message and where it is to go.
 * The message constructor copies the message's location and local-broadcast flag into this object.
 * Because both are value types, later changes to the message do not reach them.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.Common.Messages;

namespace Renrotec.Common.Events
{
    [DataContract]
    public class RenrotecEventArgs : EventArgs
    {
        private MessageDestination _destination;

        public RenrotecEventArgs() { }

        public RenrotecEventArgs(Guid deviceId, RenrotecMessage message)
        {
            DeviceId = deviceId;
            Message = message;
            // With a null message, LocationId stays empty and Destination is not touched, so on
            // first read it gets the MessageDestination default of broadcasting locally.
            if (message != null)
            {
                LocationId = message.LocationId;
                Destination.BroadcastLocalMessages = message.BroadcastLocalMessages;
            }
        }

        [DataMember]
        public virtual Guid DeviceId { get; set; }

        [DataMember]
        public virtual Guid LocationId { get; set; }

        [DataMember]
        public virtual RenrotecMessage Message { get; set; }

        /// <summary>
        /// The topic of the message carried (None without a message).
        /// </summary>
        public virtual Renrotec.Common.Topic.RenrotecTopic Topic
        {
            get { return Message != null ? Message.Topic : Renrotec.Common.Topic.RenrotecTopic.None; }
        }

        [DataMember]
        public virtual MessageDestination Destination
        {
            // Never returns null: a missing destination, including one set to null, is created on
            // the next read.
            get { return _destination ?? (_destination = new MessageDestination()); }
            set { _destination = value; }
        }
    }
}
