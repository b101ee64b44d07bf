using System;
using System.Collections.Generic;

namespace Renrotec.SessionManagement
{
    /// <summary>
    /// The devices attached to one location.
    /// </summary>
    [Serializable]
    public class LocationDevices
    {
        public LocationDevices()
        {
            Devices = new List<Guid>();
        }

        public Guid LocationId { get; set; }

        public List<Guid> Devices { get; set; }
    }
}
