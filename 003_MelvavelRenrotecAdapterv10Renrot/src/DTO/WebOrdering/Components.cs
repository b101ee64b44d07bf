/*
 * Wraps an array of web-ordering Component entries in one serializable member.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    [Serializable()]
    [DataContract]
    public class Components
    {
        [DataMember]
        public Component[] Component { get; set; }
    }
}
