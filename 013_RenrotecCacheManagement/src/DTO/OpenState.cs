/*
 * A serializable pair that tells whether something is open and which OverrideState applies.
 */
using System;
using Renrotec.Common;
using System.Runtime.Serialization;

namespace Renrotec.CacheManagement.DTO
{
    [DataContract]
    public class OpenState
    {
        [DataMember]
        public Boolean IsOpen { get; set; }

        [DataMember]
        public OverrideState OverrideState { get; set; }
    }
}
