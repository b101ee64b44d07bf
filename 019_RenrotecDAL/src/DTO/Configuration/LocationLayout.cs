/*
 * Places a location on a layout, given by LayoutId, with X and Y positions, a rotation, a float
 * scale and a flag for graphical display.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class LocationLayout
    {
        [DataMember]
        public Guid LocationId { get; set; }

        /// <summary>
        /// A plain int; this class defines no set of valid location type values.
        /// </summary>
        [DataMember]
        public int LocationType { get; set; }

        [DataMember]
        public int XPosition { get; set; }

        [DataMember]
        public int YPosition { get; set; }

        [DataMember]
        public int Rotation { get; set; }

        [DataMember]
        public float Scale { get; set; }

        [DataMember]
        public bool IsDisplayedGraphically { get; set; }

        [DataMember]
        public Guid LayoutId { get; set; }
    }
}
