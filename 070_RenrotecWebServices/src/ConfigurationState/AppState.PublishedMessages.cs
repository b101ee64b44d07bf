using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.DAL;

namespace Renrotec.WebServices.ConfigurationState
{
    internal partial class AppState
    {
        /// <summary>
        /// Handles every message a manager publishes: it goes on the message bus, and the socket
        /// server pushes it to the devices attached to the message's location, or to every device
        /// of the site when the message names no location.
        /// </summary>
        private void DispatchPublishedMessage(Tuple<Common.Topic.RenrotecTopic, RenrotecMessage> published)
        {
            try
            {
                var message = published.Item2;

                IEnumerable<Guid> deviceIds = message.LocationId != Guid.Empty
                    ? SessionMgr.GetDevicesByLocation(message.LocationId)
                    : new DeviceDal().SelectRecordAll().Select(d => d.DeviceId);

                MessageMgr.Dispatch(new SocketDispatchEventArgs(message, deviceIds));
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to dispatch published message of topic {0}", published.Item1), ex);
            }
        }
    }
}
