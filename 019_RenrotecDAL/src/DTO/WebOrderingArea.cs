/*
 * Pairs a web ordering area id with a flag that marks the default area.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
    [DataContract()]
    public class WebOrderingArea
    {
        [DataMember()]
        public Guid AreaId { get; set; }

        [DataMember()]
        public bool IsDefault { get; set; }
    }
}
