/*
 * Groups a list of alternate locations with one separately held default location, both serialized
 * as data members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class AlternateLocationConfiguration
    {
        public AlternateLocationConfiguration()
        {
            // Starts the list empty so items can be added at once; DefaultLocation stays null
            // until set.
            AlternateLocations = new List<DeviceAlternateLocation>();
        }

        [DataMember]
        public List<DeviceAlternateLocation> AlternateLocations { get; set; }

        [DataMember]
        public DeviceAlternateLocation DefaultLocation { get; set; }
    }
}
